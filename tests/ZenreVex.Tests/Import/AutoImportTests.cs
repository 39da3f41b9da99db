/*
 * Runs the whole auto-import path against the database that ImportEnvironment provides. The
 * process-wide ConfigAutoImport.I is pointed at a fresh watched folder and archive,
 * AutoImportWorker polls every 100 ms, and the test subscribes to the static event aggregator to
 * catch HandAutoImported and PsdChanged. Because the config and the aggregator outlive the test,
 * every change is undone in finally. The Database collection keeps xUnit from running this class
 * beside the other database tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// A hand history file that appears in a watched folder is imported with its stats
    /// built, HandAutoImported and the players' PsdChanged are published, and the file is moved to the archive.
    /// </summary>
    [Collection("Database")]
    public class AutoImportTests
    {
        [Fact]
        public void NewFileInWatchedFolderIsImportedBuiltAndArchived()
        {
            // Stat 11, checked at the end, comes from BuildStatsTests.OpenRaise.
            using (var env = new ImportEnvironment(BuildStatsTests.OpenRaise(11)))
            {
                string watched = Path.Combine(env.Folder, "watched");
                string archive = Path.Combine(env.Folder, "archive");
                Directory.CreateDirectory(watched);
                ConfigAutoImport config = ConfigAutoImport.I;
                config.AutoImportFolders = new List<string> { watched };
                config.EnableArchive = true;
                config.ArchiveDirectory = archive;
                // Import from the side tracker is off, so only the watched folder feeds the
                // worker.
                config.EnableImportFromSideTracker = false;

                var imported = new List<Hand>();
                // The events may be raised off the test thread, so each addition to a list is
                // locked.
                Action<Hand> onImported = x => { lock (imported) imported.Add(x); };
                Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(onImported);
                var changed = new List<PsdChangedEventArgs>();
                Action<PsdChangedEventArgs> onChanged = x => { lock (changed) changed.Add(x); };
                Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(onChanged);
                // An ArchiveMinAge of zero lets the file be archived as soon as it is imported.
                var worker = new AutoImportWorker { Interval = TimeSpan.FromMilliseconds(100), ArchiveMinAge = TimeSpan.Zero };
                try
                {
                    worker.Start();
                    Assert.True(AutoImportWorker.IsStarted);
                    File.WriteAllText(Path.Combine(watched, "table.txt"), HandHistories.PokerStars(701));

                    var clock = Stopwatch.StartNew();
                    // Waits until a file reaches the archive, checking every 50 ms and failing
                    // after 20 seconds.
                    while (Directory.Exists(archive) == false || Directory.GetFiles(archive).Length == 0)
                    {
                        Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "The new file was not imported and archived");
                        Thread.Sleep(50);
                    }
                }
                finally
                {
                    // Runs even when the wait fails, because a running worker or a live
                    // subscription would reach into later tests.
                    worker.Stop();
                    Workflow.EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(onImported);
                    Workflow.EventAggregator.GetEvent<PsdChanged>().Unsubscribe(onChanged);
                    config.AutoImportFolders = new List<string>();
                    config.EnableArchive = false;
                }

                // Exactly one hand was published, the one written with game number 701.
                Assert.Equal(701, Assert.Single(imported).GameNumber);
                Assert.Equal(1, env.Count("handhistory"));
                // No hand is left unbuilt, so the stats were built as part of the import.
                Assert.False(new UnbuiltHandsProvider().HasUnbuiltHands());
                Assert.Equal(1, env.Stat("Hero", 11).Cases);
                // The stat cells of the hand's players hear of their new statistics.
                Assert.Contains(changed, x => x.Player.Nickname == "Hero" && x.ChangedFiltersIds.Contains(11) && x.Psd != null);
                // The watched folder is emptied and the file is kept in the archive under its own
                // name.
                Assert.Empty(Directory.GetFiles(watched));
                Assert.True(File.Exists(Path.Combine(archive, "table.txt")));
            }
        }
    }
}
