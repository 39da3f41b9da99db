/*
 * Pins down when a HUD display option applies to a player's live state.
 * DisplayOptionsHelper.HitsDynamicOptions checks the options' filter, street, fold, players-left
 * and effective-stack conditions against PlayerDynamicDisplayData, and HitsOpportunities checks
 * the sample size. The tests also fix the preflop grid numbering used throughout the stats: 13 by
 * 13 cells, row-major from aces, with each cell's weight in card combinations. Several tests write
 * to the shared ConfigHudGeneral instance.
 */
using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.DataView
{
    public class DataViewHelpersTests
    {
        private static DisplayOptions Options()
        {
            // The options show on every street, so the street check never hides a default.
            return new DisplayOptions { ShowOnPreflop = true, ShowOnFlop = true, ShowOnTurn = true, ShowOnRiver = true };
        }

        private static PlayerDynamicDisplayData Data(params int[] hitFilters)
        {
            // Builds a flop state with three players left and the given display filter ids hit.
            return new PlayerDynamicDisplayData { CurrentStreet = Streets.Flop, PlayersLeftCount = 3, HitedDisplayFiltersIds = new HashSet<int>(hitFilters) };
        }

        [Fact]
        public void DynamicOptionsFollowHitAndExcludedFilters()
        {
            // The shared HUD setting is set off first so that its earlier value can't change the
            // results below.
            ConfigHudGeneral.I.HideHudIfFolded = false;
            // Null options always hit, but options without live data never do. Options with no
            // conditions hit any flop data.
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(null, null));
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(Options(), null));
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(Options(), Data()));

            var all = Options();
            all.FiltersToHit.AddRange(new[] { 1, 2 });
            // By default every filter to hit is required, so filter 1 alone fails; with the OR
            // flag, one of them is enough.
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(all, Data(1)));
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(all, Data(1, 2)));
            all.IsIncludingFiltersOR = true;
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(all, Data(2)));

            var excluding = Options();
            excluding.ExcludingFilters.AddRange(new[] { 3, 4 });
            // By default all excluding filters must be hit to exclude, so 3 alone still shows;
            // with the OR flag, any one of them hides.
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(excluding, Data(3)));
            excluding.IsExcludingFiltersOR = true;
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(excluding, Data(3)));
        }

        [Fact]
        public void DynamicOptionsFollowStreetsFoldsAndPlayersLeft()
        {
            ConfigHudGeneral.I.HideHudIfFolded = false;
            var options = Options();
            options.ShowOnFlop = false;
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(options, Data()));

            options = Options();
            options.HideWhenPlayerFolded = true;
            var folded = Data();
            folded.IsFolded = true;
            // A folded player is hidden only when the option asks for it.
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(options, folded));
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(Options(), folded));

            options = Options();
            options.PlayersLeftRange = new Range(2, 2);
            // Three players left is outside 2 to 2 but inside 2 to 10.
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(options, Data()));
            options.PlayersLeftRange = new Range(2, 10);
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(options, Data()));

            options = Options();
            options.EffStackOnFirstActionRange = new Range(0, 30);
            options.IsEffStackOnFirstActionInBB = true;
            // Without an effective stack set, the 0 to 30 bb range fails, while a stack of 25 bb
            // passes.
            Assert.False(DisplayOptionsHelper.HitsDynamicOptions(options, Data()));
            var withStack = Data();
            withStack.EffStackOnFirstActionInBB = 25;
            withStack.EffStackOnFirstActionInM = 5;
            Assert.True(DisplayOptionsHelper.HitsDynamicOptions(options, withStack));
        }

        [Fact]
        public void OpportunitiesApplyOnlyWithAFilter()
        {
            var options = Options();
            options.Opportunities = new Range(10, 20);
            // With no filter, zero opportunities passes even outside the range, while 5 must fall
            // inside it.
            Assert.True(options.HitsOpportunities(null, 0));
            Assert.False(options.HitsOpportunities(null, 5));
            options.Opportunities = new Range(0, 20);
            Assert.True(options.HitsOpportunities(null, 5));
        }

        [Fact]
        public void PreflopCellsNumberRowMajorFromAces()
        {
            // Cell = row × 13 + column, with ranks from ace down; above the diagonal is suited and
            // below is offsuit. So (0, 1) is AKs = 1, (1, 0) is AKo = 13, and 168 is 22.
            Assert.Equal("AA", 0.ToPreflopCellAbbr());
            Assert.Equal("AKs", PreflopDiagramHelper.ToPreflopCellAbbr(0, 1));
            Assert.Equal("AKo", PreflopDiagramHelper.ToPreflopCellAbbr(1, 0));
            Assert.Equal("22", 168.ToPreflopCellAbbr());
            Assert.Equal(1, PreflopDiagramHelper.GetCellNmbFromAJs("AKs"));
            Assert.Equal(13, PreflopDiagramHelper.GetCellNmbFromAJs("AKo"));
            // Cell 14 is KK, at row 1 and column 1.
            Assert.Equal(14, PreflopDiagramHelper.GetCellNmb(1, 1));
            Assert.Equal(1, PreflopDiagramHelper.GetRow(14));
            Assert.Equal(1, PreflopDiagramHelper.GetColumn(14));

            var total = 0;
            for (var cell = 0; cell < 169; cell++)
            {
                total += PreflopDiagramHelper.GetCellWeight(cell);
            }
            // Weights count card combinations: 6 for pairs, 4 for suited and 12 for offsuit, and
            // 13 × 6 + 78 × 4 + 78 × 12 = 1326 over all cells.
            Assert.Equal(1326, total);
            Assert.Equal(6, PreflopDiagramHelper.GetCellWeight(0));
            Assert.Equal(4, PreflopDiagramHelper.GetCellWeight(1));
            Assert.Equal(12, PreflopDiagramHelper.GetCellWeight(13));
        }
    }
}
