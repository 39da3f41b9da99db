/*
 * Tests the settings pages and their view models. Each test drives a page or list through its
 * commands and properties, saves, and reads the file back with a fresh config object. Folder
 * choices come from a queued dialog registered in Workflow, and the earlier registration is
 * restored afterwards. The CurrentDirectory collection keeps these tests from running alongside
 * each other while they edit shared settings such as ConfigHudGeneral.I and ConfigGameTypes.I.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;
using ListsUndoRedoManager = ZenreVex.Common.UndoRedo.Sujan.UndoRedoManager;
using FoldersUndoRedoManager = ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// The settings pages: each loads its settings, edits them and saves them to its file in a
    /// fresh current directory, read back by the same path.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class ConfigPagesTests
    {
        /// <summary>
        /// The folder chooser answers the queued paths in turn; null is a cancelled chooser.
        /// </summary>
        private sealed class FolderChooser : IFileDialogs
        {
            /// <summary>
            /// Answers are taken in queue order. If a command asks for more answers than were
            /// queued, Dequeue throws.
            /// </summary>
            public readonly Queue<string> Answers = new Queue<string>();

            public string ChooseDirectory() => Answers.Dequeue();

            /// <summary>
            /// The starting path is ignored; the answer is the next one in the queue either way.
            /// </summary>
            public string ChooseDirectory(string path) => Answers.Dequeue();

            public string[] ChooseFiles(bool multiselect, string filter) => null;
        }

        [Fact]
        public void PageSavesItsEditsToItsFileAndShowsTheDefaultsUntilSaved()
        {
            using (new ConfigWorkDir())
            {
                var page = new ConfigHudGeneralViewModel();
                try
                {
                    page.IsHudLocked = true;
                    page.GapBetweenStatsX = 4;
                    page.GapBetweenStatsY = 0;
                    page.MinScaleRatio = 0.7;
                    page.EnableHudScaling = false;
                    page.Save();

                    // The vertical gap is stored as at least 3; the page keeps what was typed.
                    ConfigHudGeneral saved = new ConfigHudGeneral().Load();
                    // The page's MinScaleRatio is saved as MinHudScaleRatio, and the stored
                    // vertical gap is 3 although 0 was typed.
                    Assert.Equal((true, 4d, 3d, 0.7, false), (saved.IsHudLocked, saved.GapBetweenStatsX, saved.GapBetweenStatsY, saved.MinHudScaleRatio, saved.EnableHudScaling));
                    Assert.Equal(0, page.GapBetweenStatsY);

                    // ResetToDefault changes only the page: unlocked, gaps 1 and 3, scaling on at
                    // 0.5. The file keeps the edits, so Load brings them back, with the vertical
                    // gap as stored (3), not as typed (0).
                    page.ResetToDefault();
                    Assert.Equal((false, 1d, 3d, true, 0.5), (page.IsHudLocked, page.GapBetweenStatsX, page.GapBetweenStatsY, page.EnableHudScaling, page.MinScaleRatio));
                    page.Load();
                    Assert.Equal((true, 4d, 3d), (page.IsHudLocked, page.GapBetweenStatsX, page.GapBetweenStatsY));
                }
                finally
                {
                    // The page edits the settings in use (ConfigHudGeneral.I): they get their defaults back.
                    page.ResetToDefault();
                    page.Save();
                }
            }
        }

        [Fact]
        public void AutoImportFoldersAreChosenRemovedWithUndoAndSaved()
        {
            var chooser = new FolderChooser();
            // Workflow's registrations are static, so the current IFileDialogs is kept here for
            // the finally block to put back.
            IFileDialogs registered = Workflow.Get<IFileDialogs>();
            Workflow.RegisterInstance<IFileDialogs>(chooser);
            try
            {
                using (new ConfigWorkDir())
                {
                    var settings = new ConfigAutoImport { AutoImportFolders = { @"C:\HH\Stars" }, ArchiveDirectory = @"C:\Archive" };
                    // The list edits FolderModel items built from the paths.
                    // settings.AutoImportFolders stays unchanged until the list's paths are
                    // written back before Save.
                    var folders = new FoldersListViewModel(settings.AutoImportFolders.Select(x => new FolderModel(x)).ToList(), new FoldersUndoRedoManager());
                    var archive = new FolderViewModel(new FolderModel(settings.ArchiveDirectory));

                    chooser.Answers.Enqueue(@"D:\HH\Party");
                    chooser.Answers.Enqueue(null);
                    // The first add receives D:\HH\Party. The second receives null (a cancelled
                    // chooser) and adds nothing. Removing Items[0] then drops C:\HH\Stars, leaving
                    // only D:\HH\Party.
                    folders.AddNewItemCommand.Execute(null);
                    folders.AddNewItemCommand.Execute(null);
                    folders.RemoveItemCommand.Execute(folders.Items[0]);
                    Assert.Equal(new[] { @"D:\HH\Party" }, folders.GetModel().Select(x => x.Path));

                    // Undo puts the removed folder back in its old place, ahead of D:\HH\Party.
                    // Redo removes it again, and the final undo restores it for the save.
                    folders.UndoCommand.Execute(null);
                    Assert.Equal(new[] { @"C:\HH\Stars", @"D:\HH\Party" }, folders.GetModel().Select(x => x.Path));
                    folders.RedoCommand.Execute(null);
                    Assert.Equal(new[] { @"D:\HH\Party" }, folders.GetModel().Select(x => x.Path));
                    folders.UndoCommand.Execute(null);

                    chooser.Answers.Enqueue(null);
                    // A cancelled change keeps the archive path; the next answer then replaces it.
                    archive.ChangeCommand.Execute(null);
                    Assert.Equal(@"C:\Archive", archive.Path);
                    chooser.Answers.Enqueue(@"E:\Archive");
                    archive.ChangeCommand.Execute(null);

                    // The save takes what the view models hold now: both folders, since the last
                    // undo restored the first, and the new archive.
                    settings.AutoImportFolders = folders.GetModel().Select(x => x.Path).ToList();
                    settings.ArchiveDirectory = archive.GetModel().Path;
                    settings.Save();

                    ConfigAutoImport loaded = new ConfigAutoImport().Load();
                    Assert.Equal(new[] { @"C:\HH\Stars", @"D:\HH\Party" }, loaded.AutoImportFolders);
                    Assert.Equal(@"E:\Archive", loaded.ArchiveDirectory);
                }
            }
            finally
            {
                // Runs even when an assert fails, so the earlier dialogs are always registered
                // again.
                Workflow.RegisterInstance(registered);
            }
        }

        [Fact]
        public void GameTypeKindsAreExclusiveAndNewOptionsGetFreeIds()
        {
            using (new ConfigWorkDir())
            {
                // Starts from an empty list. The two adds give rising ids, and the first id is
                // above 0.
                var list = new GameTypesListViewModel(new List<GameTypeOption>(), new ListsUndoRedoManager());
                list.AddNewItemCommand.Execute(null);
                list.AddNewItemCommand.Execute(null);
                GameTypeOptionViewModel limit = list.Items[0], potLimit = list.Items[1];
                Assert.True(potLimit.Model.Id > limit.Model.Id && limit.Model.Id > 0);

                limit.Name = "Mixed tourney";
                GameTypeViewModel kind = limit.GameType;
                // The limit kinds exclude each other: IsLimit clears IsNoLimit, and
                // IsNoLimitOrPotLimit then clears IsLimit. Cash and tourney exclude each other in
                // the same way.
                kind.IsNoLimit = true;
                kind.IsLimit = true;
                Assert.False(kind.IsNoLimit);
                kind.IsNoLimitOrPotLimit = true;
                Assert.False(kind.IsLimit);
                kind.IsCash = true;
                kind.IsTourney = true;
                Assert.False(kind.IsCash);
                // Turning a kind off clears nothing: all may be off.
                kind.IsTourney = false;

                potLimit.Name = "PLO cash";
                potLimit.GameType.IsPotLimit = true;
                potLimit.GameType.IsCash = true;

                new ConfigGameTypes { GameTypes = list.GetModel() }.Save();
                List<GameTypeOption> loaded = new ConfigGameTypes().Load().GameTypes;

                GameType first = loaded[0].GameType, second = loaded[1].GameType;
                // The first option is left with only IsNoLimitOrPotLimit on. IsNoLimit was cleared
                // by IsLimit, IsLimit by IsNoLimitOrPotLimit, cash by tourney, and tourney was
                // turned off directly.
                Assert.Equal(("Mixed tourney", false, false, false, true, false, false), (loaded[0].Name, first.IsNoLimit, first.IsLimit, first.IsPotLimit, first.IsNoLimitOrPotLimit, first.IsCash, first.IsTourney));
                // Setting IsPotLimit leaves IsNoLimitOrPotLimit off, so the two are stored as
                // separate kinds.
                Assert.Equal(("PLO cash", true, false, true), (loaded[1].Name, second.IsPotLimit, second.IsNoLimitOrPotLimit, second.IsCash));
                // The ids given on add survive the save and load.
                Assert.Equal((limit.Model.Id, potLimit.Model.Id), (loaded[0].Id, loaded[1].Id));
            }
        }

        /// <summary>
        /// A first start has one game type of every hand; an option added on the game types page
        /// fits the hands of its limit, whatever their game, and no hand of another limit.
        /// </summary>
        [Fact]
        public void GameTypesPageOptionsFitTheHandsOfTheirLimit()
        {
            using (new ConfigWorkDir())
            {
                // In a fresh directory Load gives the first-start list. It is placed in the shared
                // ConfigGameTypes.I, which the page below is built on.
                ConfigGameTypes.I.GameTypes = new ConfigGameTypes().Load().GameTypes;
                Hand noLimit = CoreHands.Walk("Hold'em No Limit ($0.50/$1 USD)"), limit = CoreHands.Walk("Hold'em Limit ($1/$2 USD)", 1, 2);
                // Both hands match option 1, the first-start option, whatever their limit.
                Assert.Equal((1, 1), (BuildStatsHelper.FindGameTypeOption(noLimit).Id, BuildStatsHelper.FindGameTypeOption(limit).Id));

                var page = new ConfigGameTypesViewModel(ConfigGameTypes.I);
                // The new option becomes Items[1], after the first-start one. Removing Items[0]
                // leaves only the NL option, so after Save the limit hand matches nothing and
                // FindGameTypeOption gives null.
                page.GameTypes.AddNewItemCommand.Execute(null);
                GameTypeOptionViewModel option = page.GameTypes.Items[1];
                option.Name = "NL";
                option.GameType.IsNoLimit = true;
                page.GameTypes.RemoveItemCommand.Execute(page.GameTypes.Items[0]);
                page.Save();

                Assert.Equal(option.Model.Id, BuildStatsHelper.FindGameTypeOption(noLimit).Id);
                Assert.Null(BuildStatsHelper.FindGameTypeOption(limit));
                Assert.Equal("NL", new ConfigGameTypes().Load().GameTypes.Single().Name);
            }
        }

        [Fact]
        public void ColourMarkersAreEditedThroughTheirPickersAndSaved()
        {
            using (new ConfigWorkDir())
            {
                var fish = new ColorMarker { Color = "Green", Description = "Fish" };
                var reg = new ColorMarker { Color = "#FF0000FF", Description = "Reg", IsReg = true };
                var markers = new ListViewModel<ColorMarker, ColorMarkerViewModel>(new List<ColorMarker> { fish, reg });

                // The color is edited through the item's picker, and the saved marker shows it
                // written back to the Color string.
                markers.Items[0].Color.SelectedColor = "Yellow";
                markers.AddNewItemCommand.Execute(null);
                markers.Items[2].Description = "Nit";
                // Removing Items[1], the reg marker, leaves fish followed by the new marker in the
                // saved list.
                markers.RemoveItemCommand.Execute(markers.Items[1]);

                new ConfigColorMarkers { ColorMarkers = markers.GetModel() }.Save();
                List<ColorMarker> loaded = new ConfigColorMarkers().Load().ColorMarkers;

                Assert.Equal(2, loaded.Count);
                Assert.Equal((fish.Id, "Yellow", "Fish", false), (loaded[0].Id, loaded[0].Color, loaded[0].Description, loaded[0].IsReg));
                // A new marker is red, with an id of its own.
                Assert.Equal(("Red", "Nit"), (loaded[1].Color, loaded[1].Description));
                Assert.NotEqual(fish.Id, loaded[1].Id);
                Assert.NotEqual(reg.Id, loaded[1].Id);
            }
        }

        [Fact]
        public void RoomOptionsPageSavesThePreferredSeatsOfTheRoomsThatHaveAny()
        {
            using (new ConfigWorkDir())
            {
                // The page has one entry per room, each with its own seat-option list, found here
                // by Room.
                var page = new ConfigRoomOptionsViewModel(new ConfigRoomOptions());
                RoomOptionsViewModel stars = page.Rooms.Single(x => x.Room == Rooms.PokerStars);
                stars.SeatOptions.AddNewItemCommand.Execute(null);
                stars.SeatOptions.AddNewItemCommand.Execute(null);
                (stars.SeatOptions.Items[0].TableSize, stars.SeatOptions.Items[0].PreferedSeat) = (6, 4);
                (stars.SeatOptions.Items[1].TableSize, stars.SeatOptions.Items[1].PreferedSeat) = (9, 5);
                // Winamax gets an option that is removed again, so it ends with none.
                var winamax = page.Rooms.Single(x => x.Room == Rooms.Winamax).SeatOptions;
                winamax.AddNewItemCommand.Execute(null);
                winamax.RemoveItemCommand.Execute(winamax.Items[0]);
                page.Save();

                ConfigRoomOptions saved = new ConfigRoomOptions().Load();
                // Only PokerStars has options, so it is the only room saved. For a 7-seat table, 6
                // is one away and 9 is two away, so the answer is seat 4. Winamax has no options
                // and gives null.
                Assert.Equal(new[] { Rooms.PokerStars }, saved.Options.Select(x => x.Room));
                // A table size without an option takes the nearest one's seat.
                Assert.Equal(new int?[] { 4, 5, 4, null }, new[] { saved.GetPreferedSeat(Rooms.PokerStars, 6), saved.GetPreferedSeat(Rooms.PokerStars, 9),
                    saved.GetPreferedSeat(Rooms.PokerStars, 7), saved.GetPreferedSeat(Rooms.Winamax, 6) });
                // Reopening the page from the loaded options shows both PokerStars options again.
                Assert.Equal(2, new ConfigRoomOptionsViewModel(saved).Rooms.Single(x => x.Room == Rooms.PokerStars).SeatOptions.Items.Count);
            }
        }

        [Fact]
        public void DatabaseSwitchQuotesEachArgumentEscapingQuotesAndTrailingBackslashes()
        {
            // QuoteArgument is private and static, so it is reached through reflection and invoked
            // without an instance. It takes an object, so numbers and null are passed as they are.
            MethodInfo quote = typeof(ConfigDatabaseViewModel).GetMethod("QuoteArgument", BindingFlags.NonPublic | BindingFlags.Static);
            string Quote(object value) => (string)quote.Invoke(null, new[] { value });

            Assert.Equal("\"localhost\"", Quote("localhost"));
            Assert.Equal("\"5432\"", Quote(5432));
            // null gives "", an empty quoted argument. The input p\"w d\ comes out as "p\\\"w
            // d\\": the backslash before the quote is doubled and the quote escaped, the space is
            // kept, and the trailing backslash is doubled.
            Assert.Equal("\"\"", Quote(null));
            // A quote is escaped and the backslashes before it doubled; trailing backslashes are
            // doubled so they do not escape the closing quote.
            Assert.Equal(@"""p\\\""w d\\""", Quote(@"p\""w d\"));
        }

        [Fact]
        public void AutoImportPageReopensTheSideTrackerOnlyWhenItsDatabaseChanges()
        {
            var server = new ServerConnection { Host = "127.0.0.1", Port = 5432, User = "postgres" };
            var settings = new ConfigAutoImport { EnableImportFromSideTracker = true, SideDatabaseName = "hm2", SideServerConnection = server };
            var page = new ConfigAutoImportViewModel(settings);
            // Keeps the Lazy the settings hold now, so later asserts can tell by reference whether
            // GetModel replaced it.
            Lazy<ISideTrackerDbService> opened = settings.SideTrackerService;
            // The change-database command is available while the side-tracker import is on.
            Assert.True(page.ChangeSideDatabaseCommand.CanExecute(null));

            page.EnableArchive = true;
            page.GetModel(settings);
            // Changing an unrelated option and applying it keeps the same Lazy, so the side
            // tracker is not reopened.
            Assert.Same(opened, settings.SideTrackerService);

            page.SideDatabaseName = "pt4";
            page.GetModel(settings);
            // A new database name produces a new Lazy and leaves the import on.
            Assert.NotSame(opened, settings.SideTrackerService);
            Assert.True(settings.EnableImportFromSideTracker);

            // Without a database the import is turned off, though the page still shows it on.
            page.SideDatabaseName = " ";
            // A name of only whitespace counts as no database: GetModel sets SideTrackerService to
            // null and turns the saved setting off.
            page.GetModel(settings);
            Assert.Null(settings.SideTrackerService);
            Assert.False(settings.EnableImportFromSideTracker);
            Assert.True(page.EnableImportFromSideTracker);

            page.EnableImportFromSideTracker = false;
            // Once the import is switched off on the page, the change-database command can no
            // longer run.
            Assert.False(page.ChangeSideDatabaseCommand.CanExecute(null));
        }
    }
}
