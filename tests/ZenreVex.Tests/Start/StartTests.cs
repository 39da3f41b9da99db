/*
 * Runs the program's start steps without a UI: a one-time update, then key, version and licence
 * requests to a licence server started by the test on a free loopback port. It also covers the
 * version and link handling that follows the version answer. Each server test starts its own
 * server and registers a message sender for the block's length. Answers land in static providers
 * (NetData, LicenseProvider, VersionProvider), which the tests set and read directly, and a
 * connection-loss counter checks that every request got through without a lost connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using LicenseServerStandIn;
using Xunit;
using ZenreVex.Common.Providers;
using ZenreVex.ParseAndProcess;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Start
{
    /// <summary>
    /// The program's start without WPF: the client against the licence server stand-in, started on
    /// a free loopback port that reaches the client through its setting.
    /// </summary>
    public class StartTests
    {
        private sealed class Observer : ILoadStatusObserver
        {
            /// <summary>
            /// Counts OnConnectionLost calls; the status and reconnect callbacks are ignored.
            /// </summary>
            public int ConnectionLosses;

            public void OnStatusChanged(string status)
            {
            }

            public void OnConnectionLost()
            {
                ConnectionLosses++;
            }

            public void OnReconnected()
            {
            }
        }

        private static LicenseServer StartServer()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The client takes its server address from this environment variable, so it is set
            // before any sender connects.
            Environment.SetEnvironmentVariable(EncryptedMessageSender.ServerAddressSetting, "127.0.0.1:" + port);
            var server = new LicenseServer(port);
            server.Start();
            return server;
        }

        [Fact]
        public async Task StartSequenceRunsTheUpdateOnceThenGetsVersionAndTrialAsLoaderDoes()
        {
            UpdateFirstRunner.Run(new Update3_1_17());
            // The run leaves a marker file named after the update class in the config folder's
            // Updates directory.
            Assert.True(File.Exists(ZenreVex.Config.Directories.Config + "\\Updates\\" + nameof(Update3_1_17)));

            using (StartServer())
            using (new CoreHands.Registrations().Add(Workflow.Get<EncryptedMessageSender>()))
            {
                var observer = new Observer();
                var sender = Workflow.Get<EncryptedMessageSender>();

                await sender.RequestKeyUntilConnectedAsync(observer);
                // The key exchange comes first, and its answer is kept in NetData.KeyAnswer.
                Assert.NotNull(NetData.KeyAnswer);

                var versionInfo = await sender.RequestUntilConnectedAsync(new VersionInfoRequest { CurrentClientVersion = "3.1.17.0" }, observer);
                Assert.False(versionInfo.IsUnsupported);
                Assert.False(versionInfo.IsRequired);
                // The answer echoes the version sent as the current one.
                Assert.Equal("3.1.17.0", versionInfo.CurrentVersion);

                // With no serial key, the start goes on to ask for the trial.
                Assert.Null(SerialKeyProvider.SerialKey);
                LicenseProvider.TrialInfoAnswer = await sender.RequestUntilConnectedAsync(new TrialInfoRequest(), observer);
                LicenseProvider.Decryptor = sender.Decryptor;
                // Decrypted with the sender's key, the trial is inactive with 0 days left.
                Assert.False(LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive);
                Assert.Equal(0, LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).DaysLeft);
                Assert.Equal(0, observer.ConnectionLosses);
            }
        }

        [Fact]
        public async Task RefusedLicenceCountsNoHandBeyondTheFreeLimitsAndNoPack()
        {
            using (StartServer())
            using (new CoreHands.Registrations().Add(new EncryptedMessageSender()))
            {
                var observer = new Observer();
                var sender = Workflow.Get<EncryptedMessageSender>();
                await sender.RequestKeyUntilConnectedAsync(observer);

                // The trial is cleared so that only the licence answer decides what counts.
                LicenseProvider.TrialInfoAnswer = null;
                LicenseProvider.LicenseInfoAnswer = await sender.RequestUntilConnectedAsync(new LicenseInfoRequest(), observer);
                LicenseProvider.Decryptor = sender.Decryptor;
                var subscription = LicenseProvider.LicenseInfoAnswer.SubscriptionInfo(sender.Decryptor);
                Assert.False(subscription.IsActive);

                // The first hand uses blinds of 0.10/0.25 and the second 0.25/0.50.
                Hand freeHand = Hand.FromHandHistory(HandHistory("0.10", "0.25", "0.15", "0.20"), null, null, null, false);
                Hand paidHand = Hand.FromHandHistory(HandHistory("0.25", "0.50", "0.25", "0.50"), null, null, null, false);
                Assert.True(LicenseProvider.Hits(freeHand, null, subscription));
                // Under the inactive subscription the 0.10/0.25 hand still counts and the
                // 0.25/0.50 one does not; the overload without a subscription also refuses the
                // paid hand.
                Assert.False(LicenseProvider.Hits(paidHand, null, subscription));
                Assert.False(LicenseProvider.Hits(paidHand));

                Assert.False(LicenseProvider.IsPackPurchased("pack"));
                Assert.Empty(LicenseProvider.GetPurchasedPacksInfo());
            }
        }

        [Fact]
        public void VersionAnswerGivesVersionCheckAndLinks()
        {
            // This runs before VersionProvider.Version is read, which the test treats as the
            // program's own version.
            TestHost.PlaceProgramExecutable();
            var own = VersionProvider.Version;

            var versionInfo = new VersionInfo { CurrentVersion = VersionProvider.VersionString, CaptionsUrlEn = "captions-en", IPokerToolsUrlRu = "ipoker-ru", SessionLordUrl = "session-lord" };
            VersionProvider.VersionInfo = versionInfo;
            Assert.True(VersionProvider.IsUpToDate);
            // An equal version passes, and one minor step higher fails, so the comparison is made
            // against the program's own version.
            Assert.True(VersionProvider.IsHigherOrEqual(own.Main, own.Major, own.Minor, own.Fix));
            Assert.False(VersionProvider.IsHigherOrEqual(own.Main, own.Major, own.Minor + 1, 0));

            // A main version one higher than the program's makes it out of date.
            VersionProvider.VersionInfo = new VersionInfo { CurrentVersion = $"{own.Main + 1}.0.0.0" };
            Assert.False(VersionProvider.IsUpToDate);

            // Links are read from the first answer: one caption URL fills both PartyCaptionUrlEn
            // and StarsCaptionUrlEn, and the unset WhatsNewUrlEn stays null.
            ExternalUrlProvider.ReadLinksFromVersionInfo(versionInfo);
            Assert.Equal("captions-en", ExternalUrlProvider.PartyCaptionUrlEn);
            Assert.Equal("captions-en", ExternalUrlProvider.StarsCaptionUrlEn);
            Assert.Equal("ipoker-ru", ExternalUrlProvider.IPokerToolsRu);
            Assert.Equal("session-lord", ExternalUrlProvider.SessionLordUrl);
            Assert.Null(ExternalUrlProvider.WhatsNewUrlEn);
        }

        /// <summary>
        /// A no-limit cash hand at the blinds given, which the big blind wins when both others fold.
        /// </summary>
        private static string HandHistory(string smallBlind, string bigBlind, string uncalled, string pot)
        {
            // Uncalled is the big blind minus the small blind and the pot is twice the small
            // blind, with no rake: 0.10/0.25 gives 0.15 and 0.20, and 0.25/0.50 gives 0.25 and
            // 0.50.
            return $@"PokerStars Hand #200000000001:  Hold'em No Limit (${smallBlind}/${bigBlind} USD) - 2020/01/01 12:00:00 ET
Table 'Alpha' 6-max Seat #1 is the button
Seat 1: Anna ($50 in chips)
Seat 2: Boris ($50 in chips)
Seat 3: Clara ($50 in chips)
Boris: posts small blind ${smallBlind}
Clara: posts big blind ${bigBlind}
*** HOLE CARDS ***
Anna: folds
Boris: folds
Uncalled bet (${uncalled}) returned to Clara
Clara collected ${pot} from pot
Clara: doesn't show hand
*** SUMMARY ***
Total pot ${pot} | Rake $0
Seat 1: Anna (button) folded before Flop (didn't bet)
Seat 2: Boris (small blind) folded before Flop
Seat 3: Clara (big blind) collected (${pot})
";
        }
    }
}
