using System;
using System.Linq;
using System.Threading;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// Hand histories of every room the program reads, imported from a list of files and
    /// from a folder: each hand is stored once, and the files are recorded as imported.
    /// </summary>
    [Collection("Database")]
    public class LightImportTests
    {
        [Fact]
        public void FilesAndFolderOfEveryRoomAreStoredOnce()
        {
            using (var env = new ImportEnvironment())
            {
                string[] files =
                {
                    env.Write("ps.txt", HandHistories.PokerStars(101) + HandHistories.PokerStarsWalk(102)),
                    env.Write("wpn.txt", HandHistories.Wpn(201) + HandHistories.Wpn(202)),
                    env.Write("wnx.txt", HandHistories.Winamax(301) + HandHistories.Winamax(302)),
                    env.Write(@"sub/party.txt", HandHistories.Party(401) + HandHistories.Party(402)),
                    env.Write(@"sub/888.txt", HandHistories.Pacific(501) + HandHistories.Pacific(502)),
                    env.Write(@"sub/ipoker.xml", HandHistories.IPokerSession(601, 602)),
                    // GG Network's hands as a converter writes them: PokerStars' text, the room in the table's name.
                    env.Write("gg.txt", HandHistories.PokerStars(701).Replace("'Alpha'", "'GG_Alpha'") + HandHistories.PokerStars(702).Replace("'Alpha'", "'GG_Alpha'")),
                };
                Assert.All(files, x => Assert.True(HhFileFormatHelper.HasSupportedHhFileFormat(x)));

                var observer = new LightImportObserver(3);
                ImportHelper.ImportLightFromFiles(files.Take(3), CancellationToken.None, observer, DateTime.MinValue);
                Assert.Equal(6, observer.HandsImported);
                Assert.Equal(3, observer.FilesImported);

                // The folder's files: the three imported are passed over, the others stored.
                ImportHelper.ImportLightFromFiles(HandsFromFilesProvider.GetHhFiles(env.Folder), CancellationToken.None, new LightImportObserver(7), DateTime.MinValue);
                Assert.Equal(14, env.Count("handhistory"));
                Assert.Equal(7, env.Count("imported_files"));
                Assert.Equal(14, DatabaseService.GetHandsCount());

                var rooms = "select room_id, count(*) from handhistory group by room_id".ExecuteQuery(dr => ((Rooms)dr.GetInt16(0), dr.GetInt64(1)));
                Assert.Equal(new[] { Rooms.PokerStars, Rooms.PartyPoker, Rooms.IPoker, Rooms.Pacific, Rooms.WinningPokerNetwork, Rooms.Winamax, Rooms.GGNet }.OrderBy(x => x),
                    rooms.Where(x => x.Item2 == 2).Select(x => x.Item1).OrderBy(x => x));

                // Changed files are read again, but their hands are stored already.
                foreach (string file in files)
                    System.IO.File.AppendAllText(file, "\n");
                ImportHelper.ImportLightFromFiles(files, CancellationToken.None, new LightImportObserver(7), DateTime.MinValue);
                Assert.Equal(14, env.Count("handhistory"));
                Assert.Equal(new DateTime(2020, 1, 15, 20, 0, 0), DatabaseService.MinDatePlayed);
            }
        }
    }
}
