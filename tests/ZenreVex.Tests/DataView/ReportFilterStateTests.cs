/*
 * Exercises the reports window's filter state: editing conditions in the popup, applying them,
 * saving to and loading from filter files, the list of recent files, and the cells that show
 * active conditions. Tests that build a ReportsViewModel run inside a ConfigWorkDir using block,
 * since they load and save settings and filter files. They check the applied filter through report
 * row sums over the two hands from TwoRoomsPsd. Tests that drive ReportFilterStateViewModel
 * directly record every published custom filter through a small observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ZenreVex.Tests.Config;
using Xunit;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.DataView
{
    public class ReportFilterStateTests
    {
        /// <summary>
        /// Keeps a clone of each published custom filter, so later edits to the live filter cannot
        /// change earlier entries; the clone's independence is checked in ReportFilteringTests.
        /// </summary>
        private class Observer : IReportFiltersStateChangedObserver
        {
            public readonly List<ReportFilter> CustomFilters = new List<ReportFilter>();

            public void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool toRefreshReports)
            {
                // A reset publishes no custom filter, which is stored as a null entry;
                // AppliedEditsBecomeCellsAndRemovingACellResetsItsCondition relies on that.
                CustomFilters.Add(state.CustomFilter?.CloneByProto());
            }
        }

        /// <summary>
        /// The reports window's hands: one won at PokerStars, one at Pacific.
        /// </summary>
        private static PlayerStatisticsData TwoRoomsPsd() =>
            new PlayerStatisticsData { Player = new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars } }.AddReportData(new List<ReportHandData>
            {
                new ReportHandData { HandId = 1, Room = Rooms.PokerStars, TableSize = 6, InitialPlayersCount = 6, InitialStackSize = 10000, BBAmount = 100, AmountWon = 300, Currency = Currencies.USD },
                new ReportHandData { HandId = 2, Room = Rooms.Pacific, TableSize = 6, InitialPlayersCount = 6, InitialStackSize = 10000, BBAmount = 100, AmountWon = 50, Currency = Currencies.USD }
            }, new List<ReportHandData>());

        [Fact]
        public void ConditionSetInThePopupNarrowsTheReportRows()
        {
            using (new ConfigWorkDir())
            {
                var reports = new ReportsViewModel(TwoRoomsPsd());
                // Summing over rows keeps the check independent of how the hands are grouped into
                // rows.
                Assert.Equal(2, reports.Rows.Sum(x => x.HandsCount));

                // The popup opened by the filter button; closing it applies its conditions.
                reports.Filter.IsPopupOpened = true;
                reports.Filter.ReportFilter.ReportHandDataFilter.Room = Rooms.Pacific;
                reports.Filter.IsPopupOpened = false;

                // Only the Pacific hand is left, so one row remains; its AmountWon of 50 at a 100
                // big blind is expected as 0.5.
                Assert.Equal(0.5, reports.Rows.Single().AmountWon);
            }
        }

        [Fact]
        public void FilterSavedToAFileIsAppliedFromTheRecentFilesOfANewWindow()
        {
            using (new ConfigWorkDir())
            {
                var first = new ReportsViewModel(TwoRoomsPsd(), new ReportFiltersStateInfo().Load());
                first.Filter.ReportFilter.ReportHandDataFilter.Room = Rooms.Pacific;
                // The filter is applied, saved as "Pacific", then reset, so the file keeps the
                // Pacific condition while the window ends with no filter.
                first.Filter.ApplyFilterCommand.Execute(null);
                first.Filter.FileDialog.NewFileName = "Pacific";
                first.Filter.FileDialog.SaveAsCommand.Execute(null);
                first.Filter.ResetFilterCommand.Execute(null);

                // The next window starts from the settings file, with all hands and the recent file.
                var second = new ReportsViewModel(TwoRoomsPsd(), new ReportFiltersStateInfo().Load());
                Assert.Equal(2, second.Rows.Sum(x => x.HandsCount));
                // Assert.Single also fails if the save listed the file twice.
                var recent = Assert.Single(second.Filter.LastFiltersDialog.LastFilters);
                // ApplyFileCommand takes the entry's model, not the entry itself.
                second.Filter.FileDialog.ApplyFileCommand.Execute(recent.Model);

                Assert.Equal(0.5, second.Rows.Single().AmountWon);
                // The active file's title is the name typed into NewFileName.
                Assert.Equal("Pacific", second.Filter.ActiveFileFilter.Title);
            }
        }

        /// <summary>
        /// Save as and Save in the open popup write what it shows (a ticked room, then a position,
        /// which the popup doesn't publish) and apply that file, which stays active once closed.
        /// </summary>
        [Fact]
        public void SaveInThePopupWritesWhatItShowsAndKeepsTheFileActive()
        {
            using (new ConfigWorkDir())
            {
                var reports = new ReportsViewModel(TwoRoomsPsd(), new ReportFiltersStateInfo().Load());
                ReportFilterStateViewModel popup = reports.Filter;
                popup.IsPopupOpened = true;
                popup.ReportFilter.ReportHandDataFilter.Room = Rooms.Pacific;
                popup.FileDialog.NewFileName = "Pacific";
                // Save as in the open popup applies the file at once: the rows narrow to the
                // Pacific hand before the popup closes.
                popup.FileDialog.SaveAsCommand.Execute(null);
                Assert.Equal(0.5, reports.Rows.Single().AmountWon);

                // Ticking BTN is an edit the popup does not publish; SaveCommand then writes it
                // into the same file.
                popup.ReportFilter.ReportHandDataFilter.Positions.Items.First(x => x.Position == Positions.BTN).IsSelected = true;
                popup.FileDialog.SaveCommand.Execute(null);
                popup.IsPopupOpened = false;

                // Reading the file back shows that both the room and the position were written.
                ReportHandDataFilter saved = new ReportFilterSaveLoad().Load(popup.ActiveFilterFilePath).Filter.ReportHandDataFilter;
                Assert.Equal((Rooms.Pacific, Positions.BTN), (saved.Room, saved.PlayerPositions));
                // After the popup closes, the active filter still comes from the saved file,
                // position included.
                Assert.Equal(("Pacific", Positions.BTN), (popup.ActiveFileFilter.Title, popup.ActiveFilter.ReportHandDataFilter.PlayerPositions));
            }
        }

        [Fact]
        public void AppliedEditsBecomeCellsAndRemovingACellResetsItsCondition()
        {
            var observer = new Observer();
            // No prior state is passed, so the view model starts with no cells and publishes
            // nothing.
            var state = new ReportFilterStateViewModel(observer);
            Assert.Empty(state.FilterCells);
            Assert.Empty(observer.CustomFilters);

            state.IsPopupOpened = true;
            state.ReportFilter.ReportHandDataFilter.IsZoom = true;
            // IsZoom and the FishCount right bound are two conditions, which become two cells once
            // applied.
            state.ReportFilter.ReportHandDataFilter.FishCount.Right = 2;
            state.ApplyFilterCommand.Execute(null);

            // Applying closes the popup and makes the custom filter the selected one.
            Assert.False(state.IsPopupOpened);
            Assert.True(state.IsCustomFilterSelected);
            Assert.Single(observer.CustomFilters);
            Assert.True(observer.CustomFilters[0].ReportHandDataFilter.IsZoom);
            Assert.Equal(2, state.FilterCells.Count);

            // Applying the same filter again changes nothing.
            state.ApplyFilterCommand.Execute(null);
            // Still one entry: an unchanged filter is not published a second time.
            Assert.Single(observer.CustomFilters);

            // A flag's cell is found by its text, the IsZoom resource string.
            var zoomCell = state.FilterCells.First(x => x.Text == ZenreVex.Properties.Poker.IsZoom);
            // Removing the cell publishes the filter again with only that condition cleared, so
            // FishCount keeps its right bound of 2.
            state.RemoveFilterCellCommand.Execute(zoomCell);
            Assert.Equal(2, observer.CustomFilters.Count);
            Assert.False(observer.CustomFilters[1].ReportHandDataFilter.IsZoom);
            Assert.Equal(2, observer.CustomFilters[1].ReportHandDataFilter.FishCount.Right);
            Assert.Single(state.FilterCells);

            // Reset publishes null as the custom filter and clears both the cells and the active
            // filter.
            state.ResetFilterCommand.Execute(null);
            Assert.Null(observer.CustomFilters.Last());
            Assert.Empty(state.FilterCells);
            Assert.Null(state.ActiveFilter);
        }

        [Fact]
        public void SavedCustomFilterIsAppliedAtStart()
        {
            var saved = new ReportFilter();
            saved.ReportHandDataFilter.Room = Rooms.PokerStars;
            saved.ReportHandDataFilter.ActionFilter.PreflopActionRows.Add(PreflopActionRows.R);
            var observer = new Observer();

            // A state with a custom filter is applied in the constructor, to the active filter and
            // to the editable copy alike.
            var state = new ReportFilterStateViewModel(observer, new ReportFiltersStateInfo { CustomFilter = saved });

            Assert.Equal(Rooms.PokerStars, state.ActiveFilter.ReportHandDataFilter.Room);
            Assert.Equal(Rooms.PokerStars, state.ReportFilter.ReportHandDataFilter.Room);
            // The room and the preflop action row give two cells; the action cell's text begins
            // with the preflop actions caption.
            Assert.Equal(2, state.FilterCells.Count);
            Assert.Contains(state.FilterCells, x => x.Text.StartsWith(ZenreVex.Properties.Poker.PreflopActions));
            // The loaded row reaches the editor's check boxes: R shows as ticked.
            Assert.True(state.ReportFilter.ReportHandDataFilter.ActionFilter.PreflopActionRows.Single(x => x.Value == PreflopActionRows.R).IsSelected);
        }

        [Fact]
        public void HandFilterEditorPublishesEditsButNotWhileLoading()
        {
            var published = new List<ReportHandDataFilter>();
            var editor = new ReportHandDataFilterViewModel(new ReportHandDataFilter(), null);
            // FilterChanged hands over a model after each edit, and the list collects them in
            // order.
            editor.FilterChanged += published.Add;
            // Building the editor publishes nothing.
            Assert.Empty(published);
            // The list of rooms begins with a null entry.
            Assert.Null(editor.AvailableRooms[0]);

            editor.IsCap = true;
            Assert.True(published.Last().IsCap);
            editor.TableSize.Left = 6;
            Assert.Equal(6, published.Last().TableSize.Left);

            // Position and range cells are read back through GetModel; the test does not check
            // whether these edits raise FilterChanged.
            editor.Positions.Items.First(x => x.Position == Positions.BTN).IsSelected = true;
            Assert.Equal(Positions.BTN, editor.GetModel().PlayerPositions);
            editor.PreflopRange.Cells[0].IsSelected = true;
            // Range cell 0 maps to index 0 of the model's Range.
            Assert.True(editor.GetModel().PreflopRange.Range[0]);
        }

        [Fact]
        public void LastFiltersKeepTheMostRecentFirst()
        {
            var a = new ReportFilterFileInfo(new ReportFilter(), "a.rf");
            var b = new ReportFilterFileInfo(new ReportFilter(), "b.rf");
            // The dialog starts with a.rf as its only recent file.
            var dialog = new ReportLastFiltersDialogViewModel(new[] { a });

            // Switching to b.rf puts it first and marks it active.
            dialog.HandleActiveFilterSwitched(b);
            Assert.Equal(new[] { "b.rf", "a.rf" }, dialog.LastFilters.Select(x => x.Model.FileName));
            Assert.True(dialog.LastFilters[0].IsActive);

            // A rename swaps the entry under its old name b.rf for c.rf, keeping its place and its
            // active mark.
            dialog.HandleFilterFileNameChanged(new ReportFilterFileInfo(new ReportFilter(), "c.rf"), "b.rf");
            Assert.Equal("c.rf", dialog.LastFilters[0].Model.FileName);
            Assert.True(dialog.LastFilters[0].IsActive);

            // Loading a.rf again moves it back to the front without dropping c.rf.
            dialog.HandleFiltersLoaded(new List<ReportFilterFileInfo> { a });
            Assert.Equal(new[] { "a.rf", "c.rf" }, dialog.LastFilters.Select(x => x.Model.FileName));
            // Switching to null leaves no entry marked active.
            dialog.HandleActiveFilterSwitched(null);
            Assert.DoesNotContain(dialog.LastFilters, x => x.IsActive);
        }

        [Fact]
        public void ReportRowsSumTheHandsOfEachGroup()
        {
            var hands = new[]
            {
                new ReportHandData { HandId = 1, Room = Rooms.PokerStars, BBAmount = 100, AmountWon = 300, Currency = Currencies.USD },
                new ReportHandData { HandId = 2, Room = Rooms.PokerStars, BBAmount = 100, AmountWon = -100, Currency = Currencies.USD },
                new ReportHandData { HandId = 3, Room = Rooms.Pacific, BBAmount = 100, AmountWon = 50, Currency = Currencies.USD }
            };
            // BuildRows makes one row per key of the grouping policy, here the room.
            var rows = ReportsViewModel.BuildRows(hands, new ReportGroupingOption("Rooms", new RoomsReportPolicy(), null));

            // PokerStars and Pacific give two rows.
            Assert.Equal(2, rows.Count);
            var stars = rows.Single(x => (Rooms)x.Title == Rooms.PokerStars);
            Assert.Equal(2, stars.HandsCount);
            // (300 + -100) / 100 = 2 big blinds won over the two PokerStars hands.
            Assert.Equal(2, stars.AmountWonInBB);
        }
    }
}
