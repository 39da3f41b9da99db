using ZenreVex.Common;
using ZenreVex.Model.Helpers;
using ZenreVex.Model.Interfaces;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
    // Cells are located by their Column and Row values, not by list position, so the order of
    // Cells carries no meaning. The sorted views order them with StatsTableCellComparer.
    [ProtoContract]
#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTable' that could not be resolved
    /// <summary>
    /// This class is a table that contains the contents of a <see cref="Hud"/>
    /// </summary>
    public class StatsTable : ProtoObject, IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTable' that could not be resolved
    {
        /// <summary>
        /// Cells has no initializer, so it stays null until it is assigned or filled by
        /// deserialization. AddRows and every lookup need it set.
        /// </summary>
        public StatsTable() : base() { }

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Amount of rows of the table
        /// </summary>
        /// <seealso cref="StatsTableCell.Row"/>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        [ProtoMember(1)]
        public int RowCount;

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Amount of columns of the table
        /// </summary>
        /// <seealso cref="StatsTableCell.Column"/>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        [ProtoMember(2)]
        public int ColumnCount;

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// All the cells of the table
        /// </summary>
        /// <seealso cref="StatsTableCell"/>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        [ProtoMember(3)]
        public List<StatsTableCell> Cells;

        /// <summary>
        /// Defines if this table should be shown in the HUD as a table. Actually, it'll always be shown like that, so this variable is deprecated and ignored/unsupported, however, it is required for backwards
        /// compatibility reasons
        /// </summary>
        [ProtoMember(4)]
        public bool DisplayAsTableInHud = false;

        /// <summary>
        /// Defines if this table should be shown on the player in the card (if he is showing them), for example, if we have
        /// the hero this flag should be set to <c>true</c>
        /// </summary>
        [ProtoMember(5)]
        public bool ShowOnHero = false;

        /// <summary>
        /// Is this table has at least one cell to show, even if user setuped the HUD to not gather statistics on this table? 
        /// </summary>
        public bool HasCellToShowIfStatisticsProhibited => Cells.Any(x => x.ShouldBeShownIfStatisticsProhibited);

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Adds more rows as specified in <paramref name="count"/> to the end of <see cref="StatsTable"/>
        /// </summary>
        /// <param name="count"><see cref="int"/> value for row count that is to be added</param>
        /// <seealso cref="StatsTableCell"/>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        public void AddRows(int count)
        {
            // Columns form the outer loop, so new cells are appended column by column. For
            // example, with ColumnCount 3, RowCount 2 and count 2, six cells are added for rows 2
            // and 3 of columns 0, 1 and 2. A count of 0 adds nothing.
            for (var c = 0; c < ColumnCount; c++)
            {
                for (var r = RowCount; r < count + RowCount; r++)
                {
                    Cells.Add(new StatsTableCell
                    {
                        Column = c,
                        Row = r,
                        Content = new TextCellContent()
                    });
                }
            }

            // This must run after the loops, because the inner loop bound reads RowCount. Updating
            // it earlier would shift the new row indices.
            RowCount += count;
        }

        /// <summary>
        /// Only cells with non-empty text are kept. The query is lazy and is re-evaluated on each
        /// enumeration.
        /// </summary>
        public IEnumerable<StatsTableCell> TextCells => Cells.Where(x => x.TextContent != null && !string.IsNullOrEmpty(x.TextContent.Text));

        public IEnumerable<StatsTableCell> TextCellsSorted => TextCells.OrderBy(x => x, new StatsTableCellComparer());

        public IEnumerable<StatsTableCell> CellsSorted => Cells.OrderBy(x => x, new StatsTableCellComparer());

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Gets the cell of a certain column <paramref name="column"/> and row <paramref name="row"/>
        /// </summary>
        /// <param name="column"><see cref="StatsTableCell.Column"/></param>
        /// <param name="row"><see cref="StatsTableCell.Row"/></param>
        /// <returns><see cref="StatsTableCell"/> of a certain column and row</returns>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        public StatsTableCell GetCell(int column, int row)
        {
            // Returns null when no cell has these coordinates. If several cells share them, the
            // first in list order is returned.
            return Cells.FirstOrDefault(x => x.Column == column && x.Row == row);
        }

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Returns an enumerable of cells located in a rectangle specified by the overloaded parameters
        /// </summary>
        /// <param name="x">Column of the top-left corner of the selection rectangle</param>
        /// <param name="y">Row of the top-left corner of the rectangle</param>
        /// <param name="dx">Amount of columns to the right from the top-left corner</param>
        /// <param name="dy">Amount of rows down from the top-left corner</param>
        /// <returns><see cref="IEnumerable{T}"/> of <see cref="StatsTableCell"/></returns>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        public IEnumerable<StatsTableCell> GetCellsRange(int x, int y, int dx, int dy)
        {
            // Both bounds are inclusive, so dx and dy of 0 select a single column or row. For
            // example, x 1, y 0, dx 0 and dy 2 returns column 1, rows 0 to 2.
            return Cells
              .Where(cell => cell.Column <= x + dx && cell.Column >= x && cell.Row <= y + dy && cell.Row >= y)
              .OrderBy(cell => cell, new StatsTableCellComparer());
        }

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Replaces the cell in <see cref="StatsTable"/> by its coordinates in the column and row
        /// </summary>
        /// <param name="cell"><see cref="StatsTableCell"/> that is to be replaced</param>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        public void ReplaceCell(StatsTableCell cell)
        {
            var index = Cells.FindIndex(x => x.Column == cell.Column && x.Row == cell.Row);
            // A cell with no match at its Column and Row is ignored. The table never grows here.
            if (index >= 0)
            {
                Cells[index] = cell;
                // if new cell contains intersections with other cells we should delete the broken bordering cells
                if (cell.ColumnSpan > 1 || cell.RowSpan > 1)
                {
                    // The new cell is placed first, and the reference check then keeps it while
                    // removing every other cell its span overlaps. With a 2x2 span at (0,0), the
                    // cells at (1,0), (0,1) and (1,1) are removed if Intersects reports them.
                    Cells.RemoveAll(x => x != cell && x.Intersects(cell));
                }
            }
        }

#pragma warning disable CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        /// <summary>
        /// Creates an enumerable of filter IDs from all cells where each cell is considered like in <see cref="StatsTableCell.GetFiltersToImport(bool)"/>
        /// </summary>
        /// <param name="includeAssignedPopups"><see cref="StatsTableCell.GetFiltersToImport(bool)"/></param>
        /// <returns><see cref="IEnumerable{T}"/> of filter IDs</returns>
#pragma warning restore CS1574 // XML comment has cref attribute 'StatsTableCell' that could not be resolved
        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            // Duplicate IDs from different cells are not merged.
            return Cells.SelectMany(x => x.GetFiltersToImport(includeAssignedPopups));
        }

        public override string ToString()
        {
            // Columns come before rows, so a 3-column, 2-row table prints as "StatsTable {3,2}".
            return $"StatsTable {{{ColumnCount},{RowCount}}}";
        }

        public string GetColumnName(StatsTableCell cell)
        {
            // This scans the cell's column from row 0 down to the cell itself, inclusive. A
            // textual cell can therefore name its own column. The first textual, non-blank entry
            // other than "99" in comparer order wins.
            var sourceCell = GetCellsRange(cell.Column, 0, 0, cell.Row).OrderBy(x => x, new StatsTableCellComparer()).FirstOrDefault(x =>
            {
                string innerStr = x.TextContent?.Text;

                return x.IsTextual
                    && !string.IsNullOrWhiteSpace(innerStr)
                    && innerStr != "99";
            });

            // Returns null when no cell qualifies. Line breaks become spaces so a multi-line
            // header reads as one line.
            return sourceCell?.TextContent?.Text?.Replace("\n", " ");
        }

        public string GetRowName(StatsTableCell cell)
        {
            // This scans the cell's row from column 0 to the cell's own column, inclusive, using
            // the same text rules as GetColumnName.
            var sourceCell = GetCellsRange(0, cell.Row, cell.Column, 0).OrderBy(x => x, new StatsTableCellComparer()).FirstOrDefault(x =>
            {
                string innerStr = x.TextContent?.Text;

                return x.IsTextual
                    && !string.IsNullOrWhiteSpace(innerStr)
                    && innerStr != "99";
            });

            return sourceCell?.TextContent?.Text?.Replace("\n", " ");
        }

        public IEnumerable<int> GetDisplayFiltersIds()
        {
            return Cells.SelectMany(x => x.GetDisplayFiltersIds());
        }

        public IEnumerable<RequiredStats> GetRequiredStatsToImport()
        {
            return Cells.SelectMany(x => x.GetRequiredStatsToImport());
        }
    }
}
