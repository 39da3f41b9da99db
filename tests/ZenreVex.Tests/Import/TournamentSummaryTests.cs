/*
 * Imports a tournament hand together with its summary file and checks the summary is stored once,
 * even after the file changes. It then builds stats and summaries and reads back the tournament's
 * figures and the players' results. The constructor puts an active trial into the static
 * LicenseProvider, encrypted with the same RSA key the client decrypts with. Dispose clears it so
 * later tests start without that trial.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using ClientServerCommon;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// A tournament summary imported with the tournament's hands: stored once, built into
    /// the players' results, and matched with what the hands tell of the tournament. The licence
    /// is an active trial as the server sends it, encrypted with this client's key.
    /// </summary>
    [Collection("Database")]
    public class TournamentSummaryTests : IDisposable
    {
        public TournamentSummaryTests()
        {
            // The key of the program's connection to the server, as the licence check finds it.
            IEncryptedMessageSender sender = Workflow.Get<IEncryptedMessageSender>();
            // A registered sender is reused, so the key here is the one the rest of the program
            // resolves; otherwise a new one is registered for later lookups.
            if (sender == null)
            {
                var own = new EncryptedMessageSender();
                Workflow.RegisterInstance(own);
                sender = own;
            }
            RSACryptoServiceProvider key = sender.Decryptor;
            byte[] plain = ProtoHelper.SerializeToBytes(new TrialInfo { IsActive = true, DateEnds = DateTime.Now.AddDays(1) });
            // Encrypt with false uses PKCS#1 v1.5 padding, which takes 11 bytes of each block; a
            // 2048-bit key gives 256 - 11 = 245 plain bytes per block.
            int chunk = key.KeySize / 8 - 11;
            using (var encrypted = new MemoryStream())
            {
                for (int i = 0; i < plain.Length; i += chunk)
                    encrypted.Write(key.Encrypt(plain.Skip(i).Take(chunk).ToArray(), false));
                LicenseProvider.TrialInfoAnswer = new TrialInfoAnswer { EncryptedTrialInfo = encrypted.ToArray() };
            }
            LicenseProvider.Decryptor = key;
        }

        public void Dispose()
        {
            LicenseProvider.TrialInfoAnswer = null;
            LicenseProvider.Decryptor = null;
        }

        [Fact]
        public void SummaryIsStoredOnceBuiltAndMatchedToHands()
        {
            using (var env = new ImportEnvironment())
            {
                string[] files =
                {
                    env.Write("hands.txt", HandHistories.PokerStars(801, "555")),
                    env.Write("TS20200115 T555 No Limit Hold'em $1.40 + $0.10.txt", @"PokerStars Tournament #555, No Limit Hold'em
Buy-In: $1.40/$0.10 USD
2 players
Tournament started 2020/01/15 20:00:00 ET
  1: Hero (Country), $3 (100%)
  2: Villain1 (Country),
You finished in 1st place.
"),
                };
                ImportHelper.ImportLightFromFiles(files, CancellationToken.None, null, DateTime.MinValue);
                // The summary file is changed and imported again, and must still give one stored
                // row.
                File.AppendAllText(files[1], "\n");
                ImportHelper.ImportLightFromFiles(files, CancellationToken.None, null, DateTime.MinValue);
                Assert.Equal(1, env.Count("tournament_summaries"));

                var summaries = new UnbuiltTournamentSummariesProvider();
                Assert.True(summaries.HasAnyUnbuiltSummaries());
                var observer = new BuildStatsWorkerObserver(1);
                // Unbuilt hands are built first and the summaries after, both reporting to the
                // same observer, which counts the summaries built.
                ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, observer);
                TournamentSummariesImportHelper.ImportSummaries(summaries.GetUnbuiltSummaries(), CancellationToken.None, observer);

                Assert.Equal(1, observer.TournamentSummariesBuilt);
                Assert.False(summaries.HasAnyUnbuiltSummaries());
                Assert.True(summaries.HasAnyBuiltSummary());

                var tournaments = new TournamentInfoRepository();
                tournaments.Load();
                // BuyIn 1.5 is $1.40 + $0.10 and TotalPlayers 2 matches the "2 players" line;
                // TableSize 3 does not appear in the summary text.
                Assert.Equal((1.5, 3, 2), (tournaments.Get(555).BuyIn, tournaments.Get(555).TableSize, tournaments.Get(555).TotalPlayers));

                var hero = env.Psd("Hero");
                Assert.NotNull(hero.TournamentSummaries.GetSummary(555));
                // Prizes 3 is Hero's "$3 (100%)" line, and HandsCount 1 is hand 801.
                Assert.Equal(3, hero.WinnningsSummary.TournamentsWinData.Prizes);
                Assert.Equal(1, hero.WinnningsSummary.TournamentsWinData.HandsCount);
                // Villain1 won no prize but still gets the summary.
                Assert.NotNull(env.Psd("Villain1").TournamentSummaries.GetSummary(555));
            }
        }
    }
}
