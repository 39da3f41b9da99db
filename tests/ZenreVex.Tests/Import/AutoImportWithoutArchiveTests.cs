/*
 * Checks that with archiving off, an imported file is left in place and can still be opened for
 * appending. The test waits for the hand to reach the database and then half a second more. It
 * then opens the file for append with read and write sharing, which fails with an IOException if
 * another open handle does not allow writing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Import;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// With archiving off, an auto-imported file stays where it is and the room can go on writing
    /// it: the worker holds no handle on it.
    /// </summary>
    [Collection("Database")]
    public class AutoImportWithoutArchiveTests
    {
        [Fact]
        public void ImportedFileIsLeftFreeForTheRoom()
        {
            using (var env = new ImportEnvironment(BuildStatsTests.OpenRaise(11)))
            {
                string watched = Path.Combine(env.Folder, "watched");
                Directory.CreateDirectory(watched);
                ConfigAutoImport config = ConfigAutoImport.I;
                config.AutoImportFolders = new List<string> { watched };
                config.EnableArchive = false;
                config.EnableImportFromSideTracker = false;
                string file = Path.Combine(watched, "table.txt");

                // A short interval and no minimum age, as in the archiving test, make the import
                // happen quickly.
                var worker = new AutoImportWorker { Interval = TimeSpan.FromMilliseconds(100), ArchiveMinAge = TimeSpan.Zero };
                try
                {
                    worker.Start();
                    File.WriteAllText(file, HandHistories.PokerStars(702));

                    var clock = Stopwatch.StartNew();
                    // Polls the hand count every 50 ms and fails after 20 seconds.
                    while (env.Count("handhistory") == 0)
                    {
                        Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "The new file was not imported");
                        Thread.Sleep(50);
                    }
                    // The extra half second gives the worker time to finish with the file after
                    // the hand is stored, before the room-style append below.
                    Thread.Sleep(500);

                    // The room appends its next hand as it always does.
                    using (var stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                        stream.WriteByte((byte)'\n');
                }
                finally
                {
                    worker.Stop();
                    config.AutoImportFolders = new List<string>();
                }

                // Without archiving the file is not moved.
                Assert.True(File.Exists(file));
            }
        }
    }
}
