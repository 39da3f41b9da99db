using System.Collections.Generic;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Job 6: the display options that decide when a HUD cell or popup item shows.
    /// </summary>
    public class HudCellTests
    {
        private static DisplayOptions AllStreets() => new DisplayOptions
        {
            ShowOnPreflop = true, ShowOnFlop = true, ShowOnTurn = true, ShowOnRiver = true,
            PlayersLeftRange = new Range(2, 10),
        };

        [Fact]
        public void DefaultOptionsAreTheWidestOnesWithoutRoomLists()
        {
            Assert.True(new DisplayOptions().IsDefault());
            Assert.False(new DisplayOptions { FiltersToHit = { 4 } }.IsDefault());
            Assert.False(new DisplayOptions { IncludingRooms = new List<Rooms>() }.IsDefault());
            Assert.False(new DisplayOptions { BBRange = new Range(0, 2) }.IsDefault());
            Assert.False(AllStreets().IsDefault());
        }

        [Fact]
        public void OptionsDecidedAtHandStartDifferFromThoseThatNeedActions()
        {
            DisplayOptions plain = AllStreets();
            Assert.True(plain.CanHitOnHandStart());
            Assert.False(plain.CanMissOnStartButHitOnAction());
            Assert.False(plain.HasDynamicOpitons());

            DisplayOptions threeBet = AllStreets();
            threeBet.IsPlayerDid3bet = true;
            Assert.False(threeBet.CanHitOnHandStart());
            Assert.True(threeBet.CanMissOnStartButHitOnAction());
            Assert.True(threeBet.HasDynamicOpitons());

            DisplayOptions hidesOnFold = AllStreets();
            hidesOnFold.HideWhenPlayerFolded = true;
            Assert.True(hidesOnFold.CanHitOnHandStart());
            Assert.True(hidesOnFold.HasDynamicOpitons());

            DisplayOptions riverOnly = new DisplayOptions { ShowOnRiver = true, PlayersLeftRange = new Range(2, 10) };
            Assert.False(riverOnly.CanHitOnHandStart());
            Assert.True(riverOnly.CanMissOnStartButHitOnAction());
            Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(new[] { Streets.Preflop, Streets.Flop, Streets.Turn, Streets.River }, riverOnly.ToShowOnStreet));
        }

        [Fact]
        public void ReplacingTakesTheChangedOptionsAndClearsTheirOpposites()
        {
            var target = new DisplayOptions
            {
                IsReg = true, IsOutOfPositionToHero = true, IsPlayerDid3bet = true, IsPacific = true,
                IncludingRooms = new List<Rooms> { Rooms.PokerStars }, HandsRange = new Range(100, 200),
            };
            var options = new DisplayOptions
            {
                IsFish = true, IsReg = true, IsInPositionToHero = true, IsPlayerDidOpenRaise = true,
                BBRange = new Range(1, 2), IncludingRooms = new List<Rooms>(),
            };

            target.ReplaceOptions(options);

            Assert.Equal((true, false), (target.IsFish, target.IsReg));
            Assert.False(options.IsFish);
            Assert.Equal((true, false), (target.IsInPositionToHero, target.IsOutOfPositionToHero));
            Assert.Equal((true, false), (target.IsPlayerDidOpenRaise, target.IsPlayerDid3bet));
            Assert.True(target.IsPacific);
            Assert.Equal(new Range(1, 2), target.BBRange);
            Assert.NotSame(options.BBRange, target.BBRange);
            Assert.Equal(new Range(100, 200), target.HandsRange);
            Assert.Equal(new[] { Rooms.PokerStars }, target.IncludingRooms);
        }

        [Fact]
        public void FilterIdsOfOptionsAreListedForDisplayAndImport()
        {
            var options = new DisplayOptions { FiltersToHit = { 1, 2 }, ExcludingFilters = { 2, 3 }, OpportuniesFilterId = 9 };

            Assert.Equal(new[] { 1, 2, 3 }, options.GetDisplayFiltersIds());
            Assert.Equal(new[] { 9 }, options.GetFiltersToImport());
            Assert.Empty(new DisplayOptions().GetFiltersToImport());
        }

        [Fact]
        public void ComparingOptionsIgnoresOnlyTheAndOrModes()
        {
            var first = new DisplayOptions { FiltersToHit = { 1, 2 }, IsIncludingFiltersOR = true };

            Assert.True(first.EqualsByReflection(new DisplayOptions { FiltersToHit = { 1, 2 } }));
            Assert.False(first.EqualsByReflection(new DisplayOptions { FiltersToHit = { 1, 3 } }));
        }
    }
}
