/*
 * Tests the action overlap check, which is ActionInFilter.Overlaps after PrepareToOverlapCheking.
 * Also covers the helpers that turn raw parameter dictionaries into flags and ranges, the built-in
 * stat queries of RequiredStatsBuilder, and FiltersToImportHelper. Villain builds an
 * already-prepared villain raise with the given parameters, so each test can call Overlaps on it
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Filter conditions: the overlap check of two actions, reading their parameters, the
    /// built-in stat queries and the filters a popup needs imported.
    /// </summary>
    [Collection("CoreState")]
    public class FilterTests
    {
        /// <summary>
        /// Duplicate parameter keys would make ToDictionary throw.
        /// </summary>
        private static ActionInFilter Villain(params (ActionParameters par, double value)[] pars) =>
            new ActionInFilter(ActionTypes.Raise, false, pars.ToDictionary(x => x.par, x => x.value)).PrepareToOverlapCheking();

        [Fact]
        public void StealDefenceQueriesOverlapOnlyTheirOwnSeat()
        {
            List<ActionInFilter> bb = RequiredStatsBuilder.Build(RequiredStats.FoldToStealBBvsBTN).Filter.Streets.Single().ActionRows.Single().Actions;
            List<ActionInFilter> sb = RequiredStatsBuilder.Build(RequiredStats.FoldToStealSBvsBTN).Filter.Streets.Single().ActionRows.Single().Actions;
            // Every action is prepared before any comparison, because the overlap helper is read
            // below.
            bb.Concat(sb).ToList().ForEach(x => x.PrepareToOverlapCheking());

            // Fold to steal from the BB is a villain raise from the button followed by the
            // player's fold from the BB.
            Assert.Equal(new[] { (ActionTypes.Raise, false, Positions.BTN), (ActionTypes.Fold, true, Positions.BB) }, bb.Select(x => (x.Type, x.IsPlayersAction, x.Positions)));
            // Both queries share the same button raise, which is also flagged as the first
            // non-fold action on the street.
            Assert.True(bb[0].Overlaps(sb[0]));
            Assert.True(bb[0].OverlapHelper.IsFirstNonFoldActionOnStreet);
            // The folds come from different seats, so they do not overlap.
            Assert.False(bb[1].Overlaps(sb[1]));
            Assert.Equal(ActionTypes.Raise, RequiredStatsBuilder.Build(RequiredStats.RaiseToStealSBvsBTN).Filter.Streets[0].ActionRows[0].Actions[1].Type);
            // An enum value without a query throws.
            Assert.Throws<NotImplementedException>(() => RequiredStatsBuilder.Build((RequiredStats)99));
        }

        [Fact]
        public void OverlapIsOneWayFromTheNarrowerSide()
        {
            ActionInFilter any = Villain();
            ActionInFilter fromButton = Villain();
            fromButton.Positions = Positions.BTN;

            // a.Overlaps(b) holds when a's conditions cover b's: any position covers the button,
            // but not the other way round. The action type and the player-or-villain side must
            // also match.
            Assert.True(any.Overlaps(fromButton));
            Assert.False(fromButton.Overlaps(any));
            Assert.False(any.Overlaps(new ActionInFilter(ActionTypes.Call, false)));
            Assert.False(any.Overlaps(new ActionInFilter(ActionTypes.Raise, true)));

            ActionInFilter ofPlayer = Villain();
            ofPlayer.PlayerId = 3;
            // A fixed player id makes the action narrower, so it covers nothing wider.
            Assert.False(ofPlayer.Overlaps(any));
            Assert.True(any.Overlaps(ofPlayer));

            ActionInFilter withStatRange = Villain();
            withStatRange.StatRanges.Add(new FilterStatRange());
            // Stat ranges on the receiver stop it from overlapping an action that has none.
            Assert.False(withStatRange.Overlaps(Villain()));
        }

        [Fact]
        public void ParametersOnOneSideMustBeMetByTheOther()
        {
            ActionInFilter first = Villain((ActionParameters.IsFirstNonFoldActionOnStreet, 1));

            // Every parameter of the receiver must be met by the other action, and extra
            // parameters on the other side are allowed here.
            Assert.True(first.Overlaps(Villain((ActionParameters.IsFirstNonFoldActionOnStreet, 1), (ActionParameters.OnlyAllin, 1))));
            // A value of 0, or a missing parameter, does not meet a required 1.
            Assert.False(first.Overlaps(Villain((ActionParameters.IsFirstNonFoldActionOnStreet, 0))));
            Assert.False(first.Overlaps(Villain()));
            Assert.False(first.Overlaps(Villain((ActionParameters.OnlyAllin, 1))));
            // An added IsFish of 0 on the other side also makes the check fail.
            Assert.False(Villain((ActionParameters.OnlyAllin, 1)).Overlaps(Villain((ActionParameters.OnlyAllin, 1), (ActionParameters.IsFish, 0))));
        }

        [Fact]
        public void RangeParameterOverlapsTheRangesItCovers()
        {
            ActionInFilter twoToThree = Villain((ActionParameters.AmountInBBLeft, 2), (ActionParameters.AmountInBBRight, 3));

            // 2.5 to 2.8 lies inside 2 to 3, but 2.5 to 4 runs past it, and an action without the
            // range is not covered.
            Assert.True(twoToThree.Overlaps(Villain((ActionParameters.AmountInBBLeft, 2.5), (ActionParameters.AmountInBBRight, 2.8))));
            Assert.False(twoToThree.Overlaps(Villain((ActionParameters.AmountInBBLeft, 2.5), (ActionParameters.AmountInBBRight, 4))));
            Assert.False(twoToThree.Overlaps(Villain((ActionParameters.OnlyAllin, 1))));

            ActionInFilter headsUp = Villain((ActionParameters.PlayersLeftInHandLeft, 2), (ActionParameters.PlayersLeftInHandRight, 2));
            Assert.True(headsUp.Overlaps(Villain((ActionParameters.PlayersLeftInHandLeft, 2), (ActionParameters.PlayersLeftInHandRight, 2))));
            // With only a left bound, the right side is open, which is wider than exactly 2.
            Assert.False(headsUp.Overlaps(Villain((ActionParameters.PlayersLeftInHandLeft, 2))));
        }

        [Fact]
        public void ActionParametersReadFlagsAndOpenEndedRanges()
        {
            ActionParametersHelper pars = new ActionParametersHelper(new Dictionary<ActionParameters, double>
            {
                [ActionParameters.OnlyAllin] = 1,
                [ActionParameters.ExcludeAllin] = 0.5,
                [ActionParameters.IsReg] = 0,
                [ActionParameters.AmountInBBLeft] = 5,
                [ActionParameters.PotBeforeActionRight] = 10,
            }).Build();

            // Only 1 reads as true, while 0.5 and 0 read as false, and a missing flag is null.
            Assert.Equal((true, false, false, (bool?)null), (pars.OnlyAllin, pars.ExcludeAllin, pars.IsReg, pars.IsFish));
            // IsReg counts as a reg or fish parameter even when its value is 0.
            Assert.True(pars.ContainsRegFishPars);
            // A left bound alone opens the range to infinity, and a right bound alone starts it at
            // 0.
            Assert.Equal(new Range(5, double.PositiveInfinity), pars.AmountInBBRange);
            Assert.Equal(new Range(0, 10), pars.PotBeforeActionRange);
            // Missing ranges read differently: this one is null, while the possible bet amount
            // defaults to zero to infinity.
            Assert.Null(pars.AmountToPotRange);
            Assert.True(pars.PossibleBetAmountInBBRange.IsZeroToInf);
        }

        [Fact]
        public void HandOptionsReadRangesFlagsHiddenLimitsAndPosition()
        {
            HandOptionsParametersOverlayHelper options = new HandOptionsParametersOverlayHelper(new Dictionary<HandOptionParameters, double>
            {
                [HandOptionParameters.BBLeft] = 0.5,
                [HandOptionParameters.HeroOnBb] = 1,
                [HandOptionParameters.BBHiddenRight] = 2,
                [HandOptionParameters.PlayersPosition] = (double)(Positions.SB | Positions.BB),
            }).Build();

            // The same rules apply to hand options: a left bound alone is open-ended, a flag of 1
            // is true and a missing one is null.
            Assert.Equal(new Range(0.5, double.PositiveInfinity), options.BigBlindRange);
            Assert.Equal((true, (bool?)null), (options.HeroOnBB, options.HeroOnSB));
            Assert.Equal(new Range(0, 2), options.BBHiddenRange);
            // A missing hidden limit reads as zero to infinity, while a missing chipsum range is
            // null.
            Assert.True(options.BuyInHiddenRange.IsZeroToInf);
            Assert.Null(options.ChipsumRange);
            // Positions are stored as a double cast of the flags and read back unchanged.
            Assert.Equal(Positions.SB | Positions.BB, options.PlayersPosition);
        }

        [Fact]
        public void AssignedPopupOrStatPageNamesTheFiltersToImport()
        {
            // Page 21 uses filter 11. Page 22 uses filter 12 and also has an item without display
            // options.
            StatPage page = new StatPage { Id = 21, StatPageItems = { new StatPageItem { DisplayOptions = new DisplayOptions { OpportuniesFilterId = 11 } } } };
            StatPage other = new StatPage { Id = 22, StatPageItems = { new StatPageItem { DisplayOptions = new DisplayOptions { OpportuniesFilterId = 12 } }, new StatPageItem() } };
            var profiles = new Repository<PopupProfile>("no such folder");
            profiles.AddObject(new PopupProfile { Id = 20, Popup = new Popup { StatPages = { page, other } } });
            using (new CoreHands.Registrations().Add(profiles))
            {
                // The profile id gives the filters of all its pages in page order, while a stat
                // page id gives only that page's filters.
                Assert.Equal(new[] { 11, 12 }, FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(20));
                Assert.Equal(new[] { 12 }, FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(22));
                // Id 0 and an unknown id both give an empty list.
                Assert.Empty(FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(0));
                Assert.Empty(FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(99));
            }
        }
    }
}
