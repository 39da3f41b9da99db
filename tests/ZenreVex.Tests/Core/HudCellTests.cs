/*
 * Tests DisplayOptions, the conditions that decide on which streets and for which players a HUD
 * cell shows, and StatsTable, the grid of cells they belong to. The options are checked for their
 * default state, for whether they can be settled when a hand starts or need later actions, and for
 * how ReplaceOptions merges one set into another. The table tests cover adding rows, reading
 * ranges, spanning cells, finding header texts and collecting filter ids.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// The display options that decide when a HUD cell or popup item shows.
    /// </summary>
    public class HudCellTests
    {
        /// <summary>
        /// All four streets on and 2 to 10 players left: a base that can show at hand start, yet
        /// not the same as new DisplayOptions().
        /// </summary>
        private static DisplayOptions AllStreets() => new DisplayOptions
        {
            ShowOnPreflop = true, ShowOnFlop = true, ShowOnTurn = true, ShowOnRiver = true,
            PlayersLeftRange = new Range(2, 10),
        };

        [Fact]
        public void DefaultOptionsAreTheWidestOnesWithoutRoomLists()
        {
            // Any filter, any room list (even an empty one) or a narrowed range makes the options
            // non-default.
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
            // A 3-bet can only be known once someone acts, so these options cannot hit at hand
            // start and count as dynamic.
            threeBet.IsPlayerDid3bet = true;
            Assert.False(threeBet.CanHitOnHandStart());
            Assert.True(threeBet.CanMissOnStartButHitOnAction());
            Assert.True(threeBet.HasDynamicOpitons());

            DisplayOptions hidesOnFold = AllStreets();
            // Hiding on a fold still lets the cell show at start, but a later fold can hide it,
            // which also makes the options dynamic.
            hidesOnFold.HideWhenPlayerFolded = true;
            Assert.True(hidesOnFold.CanHitOnHandStart());
            Assert.True(hidesOnFold.HasDynamicOpitons());

            // With preflop off the cell cannot show at hand start; it can once the hand reaches
            // the river.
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

            // options is left as it was (IsFish stays true), while target takes its set flags.
            target.ReplaceOptions(options);

            // IsFish wins over IsReg even though options sets both, leaving target non-reg.
            Assert.Equal((true, false), (target.IsFish, target.IsReg));
            Assert.True(options.IsFish);
            // Setting one of a pair of opposite flags clears the other: in position clears out of
            // position, and open raise clears 3-bet.
            Assert.Equal((true, false), (target.IsInPositionToHero, target.IsOutOfPositionToHero));
            Assert.Equal((true, false), (target.IsPlayerDidOpenRaise, target.IsPlayerDid3bet));
            // What options leaves at default keeps target's value, IsPacific and HandsRange here,
            // and an empty IncludingRooms leaves target's room list alone.
            Assert.True(target.IsPacific);
            Assert.Equal(new Range(1, 2), target.BBRange);
            // BBRange is copied into a new Range rather than shared.
            Assert.NotSame(options.BBRange, target.BBRange);
            Assert.Equal(new Range(100, 200), target.HandsRange);
            Assert.Equal(new[] { Rooms.PokerStars }, target.IncludingRooms);
        }

        /// <summary>
        /// Builds a 2 by 2 table from (column, row, text) tuples; the cells are supplied here, not
        /// built from the counts.
        /// </summary>
        private static StatsTable Table(params (int column, int row, string text)[] cells) => new StatsTable
        {
            ColumnCount = 2, RowCount = 2,
            Cells = cells.Select(x => new StatsTableCell(x.column, x.row, new TextCellContent(x.text))).ToList(),
        };

        [Fact]
        public void AddedRowsGetACellInEveryColumnAndRangesReadInRowOrder()
        {
            StatsTable table = Table((0, 0, "a"), (1, 0, "b"), (0, 1, "c"), (1, 1, null));

            // Two added rows of two columns give 4 new cells, 8 in all, none with text.
            table.AddRows(2);

            Assert.Equal((4, 8), (table.RowCount, table.Cells.Count));
            Assert.Equal(new[] { "c", null, null, null }, table.GetCellsRange(0, 1, 1, 1).Select(x => x.TextContent.Text));
            // A range reaching past the table returns only cells that exist: here row 3, the last
            // of four rows, in column order.
            Assert.Equal(new[] { (0, 3), (1, 3) }, table.GetCellsRange(0, 3, 5, 5).Select(x => (x.Column, x.Row)));
            // Cells without text are left out of TextCellsSorted: the empty (1,1) and the added
            // rows.
            Assert.Equal(new[] { "a", "b", "c" }, table.TextCellsSorted.Select(x => x.TextContent.Text));
            // Column 2 lies outside the 2-column table, so there is no cell.
            Assert.Null(table.GetCell(2, 0));
        }

        [Fact]
        public void SpanningCellReplacesTheCellsItCovers()
        {
            StatsTable table = Table((0, 0, "a"), (1, 0, "b"), (0, 1, "c"), (1, 1, "d"));

            // The wide cell at (0,0) also covers (1,0), so "b" disappears; the cell at (5,5) lies
            // outside the table and is not added.
            table.ReplaceCell(new StatsTableCell(0, 0, new TextCellContent("wide")) { ColumnSpan = 2 });
            table.ReplaceCell(new StatsTableCell(5, 5, new TextCellContent("outside")));

            Assert.Equal(new[] { "wide", "c", "d" }, table.CellsSorted.Select(x => x.TextContent.Text));
        }

        [Fact]
        public void HeadersOfACellAreTheFirstTextsAboveAndLeftOfIt()
        {
            StatsTable table = Table((0, 0, "99"), (1, 0, "VPIP\nPFR"), (0, 1, "BTN"), (1, 1, "25"));

            StatsTableCell value = table.GetCell(1, 1);
            // The line break in the header text becomes a space, and the row name comes from the
            // left column.
            Assert.Equal(("VPIP PFR", "BTN"), (table.GetColumnName(value), table.GetRowName(value)));
            // For a cell in the first column, the column name is its own text BTN rather than the
            // 99 above it.
            Assert.Equal("BTN", table.GetColumnName(table.GetCell(0, 1)));
        }

        [Fact]
        public void FilterIdsOfCellsAndOptionsAreListedForImport()
        {
            StatsTable table = Table((0, 0, "a"), (1, 0, "b"));
            table.Cells[0].DisplayOptions = new DisplayOptions { FiltersToHit = { 1, 2 }, ExcludingFilters = { 2, 3 }, OpportuniesFilterId = 9 };
            ((TextCellContent)table.Cells[1].Content).ColorRangesDependancyId = 4;

            // Display filters merge FiltersToHit and ExcludingFilters with each id once, so 2
            // appears once.
            Assert.Equal(new[] { 1, 2, 3 }, table.GetDisplayFiltersIds());
            // Filters to import come from the options' opportunities filter and the text content's
            // colour dependency, in that order.
            Assert.Equal(new[] { 9, 4 }, table.GetFiltersToImport());
            Assert.False(table.HasCellToShowIfStatisticsProhibited);
        }
    }
}
