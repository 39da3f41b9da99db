/*
 * Checks the report's row policies, sorters, stack title converter and stat display helpers. Each
 * policy maps a hand to the key its row is grouped by, and the big-pot policies decide what counts
 * as a big win or loss. Sorters order rows by title in either direction through the Compare method
 * of ICustomSorter. The last test sets shared config singletons and puts back the flags it turns
 * on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.DataView
{
    public class ReportPoliciesTests
    {
        [Fact]
        public void PositionsGroupEarlyAndMiddleSeatsAndShortTables()
        {
            var policy = new PositionsReportPolicy();

            // At nine players UTG2 joins UTG and MP1 forms MP; at six players MP1 counts as UTG
            // and MP2 as MP.
            Assert.Equal(Positions.UTG, policy.GetGroup(new ReportHandData { InitialPlayersCount = 9, Position = Positions.UTG2 }));
            Assert.Equal(Positions.MP, policy.GetGroup(new ReportHandData { InitialPlayersCount = 9, Position = Positions.MP1 }));
            Assert.Equal(Positions.UTG, policy.GetGroup(new ReportHandData { InitialPlayersCount = 6, Position = Positions.MP1 }));
            Assert.Equal(Positions.MP, policy.GetGroup(new ReportHandData { InitialPlayersCount = 6, Position = Positions.MP2 }));
            Assert.Equal(Positions.BTN, policy.GetGroup(new ReportHandData { InitialPlayersCount = 6, Position = Positions.BTN }));
            // The full-ring policy keeps MP1 apart.
            Assert.Equal(Positions.MP1, new PositionsFullRingReportPolicy().GetGroup(new ReportHandData { Position = Positions.MP1 }));
        }

        [Fact]
        public void OtherPoliciesGroupByTheirKey()
        {
            var cash = new ReportHandData { Room = Rooms.PokerStars, BBAmount = 50, FishCount = 2, TableSize = 6, InitialPlayersCount = 2, IsZoom = true };

            Assert.Equal(Rooms.PokerStars, new RoomsReportPolicy().GetGroup(cash));
            // A big blind of 50 groups under 0.5.
            Assert.Equal(0.5, new BbAmountReportPolicy().GetGroup(cash));
            Assert.Equal(2, new FishCountReportPolicy().GetGroup(cash));

            // The results key is a ReportGameType built from the hand's limit, cash and zoom flags
            // and its players count.
            var gameType = (ReportGameType)new ResultsReportPolicy().GetGroup(cash);
            Assert.True(gameType.IsNoLimit && gameType.IsCash && gameType.IsZoom);
            // TableSize follows InitialPlayersCount 2, not the hand's TableSize of 6.
            Assert.Equal(2, gameType.TableSize);
            Assert.StartsWith("NL 50", gameType.ToString());
            // The text begins with the limit and the blind, and ends with HU for two players and
            // Fast for zoom.
            Assert.EndsWith("HU, Fast", gameType.ToString());
            // Same hand kind, same key: the rows group by value.
            Assert.Equal(gameType, new ResultsReportPolicy().GetGroup(cash));
        }

        [Fact]
        public void BigPotsDependOnBlindsAndStacks()
        {
            var byPot = new BitPotPolicyByPotSize();
            // By pot size, 2100 at a 100 blind is 21 bb and counts as a big win; 20 bb does not.
            Assert.True(byPot.IsBigWin(new ReportHandData { AmountWon = 2100, BBAmount = 100 }));
            Assert.False(byPot.IsBigWin(new ReportHandData { AmountWon = 2000, BBAmount = 100 }));
            Assert.False(byPot.IsBigLoss(new ReportHandData { AmountWon = 2100, BBAmount = 100 }));
            // In a limit game a loss of 6 bb already counts as big.
            Assert.True(byPot.IsBigLoss(new ReportHandData { AmountWon = -600, BBAmount = 100, IsLimit = true }));

            var tournaments = new BigPotPolicyTournaments();
            // In tournaments, winning 3.5 bb with a 10 bb stack is big and 2.5 bb is not; losing
            // 25 bb from a 1000 bb stack is big.
            Assert.True(tournaments.IsBigWin(new ReportHandData { AmountWon = 350, BBAmount = 100, InitialStackSize = 1000 }));
            Assert.False(tournaments.IsBigWin(new ReportHandData { AmountWon = 250, BBAmount = 100, InitialStackSize = 1000 }));
            Assert.True(tournaments.IsBigLoss(new ReportHandData { AmountWon = -2500, BBAmount = 100, InitialStackSize = 100000 }));
        }

        /// <summary>
        /// Sets the direction on the sorter, then sorts a copy of the rows with its Compare.
        /// </summary>
        private static List<object> Sort(ICustomSorter sorter, ListSortDirection direction, params object[] rows)
        {
            sorter.SortDirection = direction;
            var list = rows.ToList();
            list.Sort(sorter.Compare);
            return list;
        }

        [Fact]
        public void SortersOrderRowsByTheirTitlesInBothDirections()
        {
            var rows = new[] { Positions.CO, Positions.UTG, Positions.BB }.Select(x => (object)new WinningsReportRow { Title = x }).ToArray();
            // Ascending gives BB, CO, UTG, and descending gives the reverse.
            Assert.Equal(new object[] { Positions.BB, Positions.CO, Positions.UTG },
                Sort(new PositionsReportSorter(), ListSortDirection.Ascending, rows).Select(x => ((WinningsReportRow)x).Title));
            Assert.Equal(new object[] { Positions.UTG, Positions.CO, Positions.BB },
                Sort(new PositionsReportSorter(), ListSortDirection.Descending, rows).Select(x => ((WinningsReportRow)x).Title));

            var fish = new object[] { 2, 0, 1 }.Select(x => (object)new WinningsReportRow { Title = x }).ToArray();
            Assert.Equal(new object[] { 2, 1, 0 }, Sort(new FishCountReportSorter(), ListSortDirection.Descending, fish).Select(x => ((WinningsReportRow)x).Title));

            var stacks = new[] { new Range(50, 100), new Range(0, 20) }.Select(x => (object)new WinningsReportRow { Title = x }).ToArray();
            // Stack ranges sort by their left bound.
            Assert.Equal(0, ((Range)((WinningsReportRow)Sort(new StacksizeReportSorter(), ListSortDirection.Ascending, stacks)[0]).Title).Left);
            Assert.Equal(50, ((Range)((WinningsReportRow)Sort(new StacksizeReportSorter(), ListSortDirection.Descending, stacks)[0]).Title).Left);

            var buyins = new object[]
            {
                new TournamentWinningsRow { Title = new BuyinRake { BuyIn = 10, Rake = 1 } },
                new TournamentWinningsRow { Title = new BuyinRake { BuyIn = 2 } },
                new TournamentWinningsRow { Title = new BuyinRake { BuyIn = 3, Rake = 0.3 } }
            };
            var sorted = Sort(new BuyinReportSorter(), ListSortDirection.Ascending, buyins).Select(x => ((BuyinRake)((TournamentWinningsRow)x).Title).BuyInTotal).ToList();
            // Buy-ins sort by buy-in plus rake: 3 + 0.3 = 3.3 and 10 + 1 = 11, while BuyIn 2 with
            // no rake has a null total and sorts first.
            Assert.Equal(new double?[] { null, 3.3, 11 }, sorted);
        }

        [Fact]
        public void StacksizeTitlesReadAsBigBlindRanges()
        {
            var converter = new StacksizeReportRowTitleConverter();
            // Only Range titles are converted; a plain number is not.
            Assert.True(converter.CanConvert(new Range(20, 40)));
            Assert.False(converter.CanConvert(20));
            Assert.Equal("20-40 bb", converter.Convert(new Range(20, 40)));
            // An infinite right bound reads as "100+".
            Assert.Equal("100+ bb", converter.Convert(new Range(100, double.PositiveInfinity)));
        }

        [Fact]
        public void LastTournamentsRowTakesItsTournamentsHands()
        {
            var row = new LastTournamentsReportRow { TournamentInfo = new TournamentInfo { Id = 5 } };
            var hands = new[] { new ReportHandData { TournamentId = 5, HandId = 1 }, new ReportHandData { TournamentId = 6, HandId = 2 } };
            // Only the hands of tournament 5 belong to the row.
            Assert.Equal(new[] { 1 }, row.GetReportHandDatas(hands).Select(x => x.HandId));
        }

        [Fact]
        public void StatValuesAndColorRanges()
        {
            // These are shared singletons, so settings changed here stay for later tests unless
            // put back.
            ConfigDataViewGeneral.I.Display99InsteadOf100 = false;
            ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal = 10;

            // With zero hands the stat shows "--" and has no value.
            Assert.Equal("--", StatValueHelper.GetStatValue(0, 0).ValueString);
            Assert.Null(StatValueHelper.GetStatValue(0, 0).Value);
            // 3 of 8 is 37.5, above 10, so it is rounded to 38; 1 of 15 is 6.67, shown with one
            // decimal as 6.7.
            Assert.Equal("38", StatValueHelper.GetStatValue(3, 8).ValueString);
            Assert.Equal("6.7", StatValueHelper.GetStatValue(1, 15).ValueString);
            Assert.Equal("100", StatValueHelper.GetStatValue(4, 4).ValueString);

            ConfigDataViewGeneral.I.Display99InsteadOf100 = true;
            // With Display99InsteadOf100 on, a full 100 shows as 99.
            Assert.Equal("99", StatValueHelper.GetStatValue(4, 4).ValueString);
            ConfigDataViewGeneral.I.Display99InsteadOf100 = false;

            ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats = true;
            // In the HUD a single digit gets a leading zero, while 5.5 is left as is.
            Assert.Equal("05", StatValueHelper.AddPrecedingZeroIfNeeded("5", new StatisticsViewContext { IsHud = true }));
            Assert.Equal("5.5", StatValueHelper.AddPrecedingZeroIfNeeded("5.5", new StatisticsViewContext { IsHud = true }));
            ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats = false;

            var ranges = new List<ColorRange>
            {
                new ColorRange { Range = new Range(0, 20), Color = "Red" },
                new ColorRange { Range = new Range(15, 100), Color = "Green" }
            };
            // 17 lies in both ranges and the first listed, Red, is taken.
            Assert.Equal("Red", ColorRangesHelper.GetColor(ranges, 17));
            Assert.Equal("Green", ColorRangesHelper.GetColor(ranges, 50));
            // A value outside every range gives null, and so does a null value.
            Assert.Null(ColorRangesHelper.GetColor(ranges, 150));
            Assert.Null(ColorRangesHelper.GetColor(ranges, null));
        }
    }
}
