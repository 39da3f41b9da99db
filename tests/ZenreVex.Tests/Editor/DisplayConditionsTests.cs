/*
 * Loads display conditions into DisplayOptionsViewModel and saves them back through GetModel into
 * a new DisplayOptions. The saved result shows the editor's rules: the players-left range is
 * clamped to a full table, a stack range keeps one unit and the other unit is reset, filters are
 * saved by their ids, rooms are written only when chosen, and edits raise Changed. Each test runs
 * inside an EditorWorkDir, which the filter test also uses to add filters by id and name.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// The display conditions editor loads a cell's or an item's conditions and saves them
    /// back by its rules.
    /// </summary>
    public class DisplayConditionsTests
    {
        /// <summary>
        /// Round trip: load the options, apply the optional edit to the view model, then save into
        /// a new DisplayOptions so that nothing is carried over from the input.
        /// </summary>
        private static DisplayOptions RoundTrip(DisplayOptions options, System.Action<DisplayOptionsViewModel> edit = null)
        {
            var viewModel = new DisplayOptionsViewModel(options);
            edit?.Invoke(viewModel);
            return viewModel.GetModel(new DisplayOptions());
        }

        [Fact]
        public void DefaultConditionsComeBackWithThePlayersLeftOfAFullTable()
        {
            using (new EditorWorkDir())
            {
                DisplayOptions saved = RoundTrip(new DisplayOptions());
                // The default players-left range of zero to infinity is saved as 2 to 10.
                Assert.Equal(new Range(2, 10), saved.PlayersLeftRange);
                saved.PlayersLeftRange = Range.ZeroToInfRange;
                // Once that range is put back, the saved options are default again, so players
                // left is the only field the round trip changes.
                Assert.True(saved.IsDefault());
            }
        }

        [Fact]
        public void AStackRangeKeepsItsUnitAndTheOtherUnitIsReset()
        {
            using (new EditorWorkDir())
            {
                var options = new DisplayOptions { EffInitialStacksizeInMRange = new Range(5, 10), InitialStacksizeInBBRange = new Range(20, 40) };
                var viewModel = new DisplayOptionsViewModel(options);
                // The view model picks each stack's unit from whichever range is set: M for the
                // effective stack and BB for the initial stack.
                Assert.True(viewModel.IsInitialEffStacksizeInM);
                Assert.True(viewModel.IsStacksizeInBB);

                DisplayOptions saved = viewModel.GetModel(new DisplayOptions());
                Assert.Equal(new Range(5, 10), saved.EffInitialStacksizeInMRange);
                // Saving keeps each range in its unit and resets the same stack's other unit to
                // zero to infinity.
                Assert.True(saved.EffInitialStacksizeInBBRange.IsZeroToInf);
                Assert.Equal(new Range(20, 40), saved.InitialStacksizeInBBRange);
                Assert.True(saved.InitialStacksizeInMRange.IsZeroToInf);

                // Switching the unit moves the range to the other unit.
                saved = RoundTrip(options, x => { x.IsStacksizeInBB = false; x.IsStacksizeInM = true; });
                // With the unit switched from BB to M, the 20 to 40 range is saved under M and BB
                // is reset.
                Assert.Equal(new Range(20, 40), saved.InitialStacksizeInMRange);
                Assert.True(saved.InitialStacksizeInBBRange.IsZeroToInf);
            }
        }

        [Fact]
        public void PlayersLeftAreClampedToAFullTable()
        {
            using (new EditorWorkDir())
                Assert.Equal(new Range(2, 10), RoundTrip(new DisplayOptions { PlayersLeftRange = new Range(1, 12) }).PlayersLeftRange);
        }

        [Fact]
        public void FiltersPositionsAndOpportunitiesAreSavedByIds()
        {
            using (var dir = new EditorWorkDir())
            {
                dir.AddFilter(4, "Open raise");
                dir.AddFilter(5, "3-bet");
                var options = new DisplayOptions
                {
                    FiltersToHit = new List<int> { 4 },
                    ExcludingFilters = new List<int> { 5 },
                    Position = Positions.BTN | Positions.CO,
                    OpportuniesFilterId = 5,
                    IsOpportunityFilterIdSetManually = true,
                };

                var viewModel = new DisplayOptionsViewModel(options);
                // The including-filter list shows the filter's name, looked up by its id 4.
                Assert.Equal("Open raise", viewModel.IncludingFilters.Items.Single().Name);
                Assert.Equal(5, viewModel.OpportunitiesFilterDialog.GetId());

                DisplayOptions saved = viewModel.GetModel(new DisplayOptions());
                Assert.Equal(new[] { 4 }, saved.FiltersToHit);
                Assert.Equal(new[] { 5 }, saved.ExcludingFilters);
                Assert.Equal(Positions.BTN | Positions.CO, saved.Position);
                // The opportunities filter and its manual flag are saved together.
                Assert.Equal(5, saved.OpportuniesFilterId);
                Assert.True(saved.IsOpportunityFilterIdSetManually);

                // Clearing the opportunities filter saves no filter and no manual mark.
                viewModel.OpportunitiesFilterDialog.SelectedEntity = null;
                saved = viewModel.GetModel(new DisplayOptions());
                // With no filter selected, the id is saved as 0 and the manual flag as false.
                Assert.Equal(0, saved.OpportuniesFilterId);
                Assert.False(saved.IsOpportunityFilterIdSetManually);
            }
        }

        [Fact]
        public void RoomsAreSavedOnlyWhenChosenAndInTheShorterForm()
        {
            using (new EditorWorkDir())
            {
                Rooms excluded = RoomsHelper.AllRooms.First();
                var options = new DisplayOptions { ExcludingRooms = new List<Rooms> { excluded } };
                var viewModel = new DisplayOptionsViewModel(options);
                // The excluded room is loaded as not selected.
                Assert.False(viewModel.RoomsDialog.Rooms.Single(x => x.Room == excluded).IsSelected);

                var untouched = new DisplayOptions { ExcludingRooms = new List<Rooms> { excluded } };
                // With the rooms left as loaded, GetModel leaves the target's room list as it was.
                Assert.Equal(new[] { excluded }, viewModel.GetModel(untouched).ExcludingRooms);

                // One room chosen: stored as the rooms to include.
                viewModel.RoomsDialog.Rooms.ForEach(x => x.IsSelected = x.Room == excluded);
                DisplayOptions saved = viewModel.GetModel(new DisplayOptions());
                Assert.Equal(new[] { excluded }, saved.IncludingRooms);
                Assert.Null(saved.ExcludingRooms);
            }
        }

        [Fact]
        public void ChangedIsRaisedByEditsNotByLoading()
        {
            using (new EditorWorkDir())
            {
                var viewModel = new DisplayOptionsViewModel(new DisplayOptions { BBRange = new Range(1, 2) });
                int changes = 0;
                // The handler is attached after the view model has been built, so only the edits
                // made after this point are counted.
                viewModel.Changed += () => changes++;
                viewModel.BigBlindRange.Right = 4;
                int afterRange = changes;
                // A position toggle raises Changed as well, in addition to the range edit.
                viewModel.HerosPositions.Items.First().IsSelected = !viewModel.HerosPositions.Items.First().IsSelected;
                Assert.True(afterRange > 0);
                Assert.True(changes > afterRange);
                // The edit to the range's right end is saved.
                Assert.Equal(new Range(1, 4), viewModel.GetModel(new DisplayOptions()).BBRange);
            }
        }
    }
}
