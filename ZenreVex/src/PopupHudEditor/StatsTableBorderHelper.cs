/*
 * Computes one cell's border thickness from the other chosen cells: each side is checked for a
 * neighbour that touches that side and shares at least one row or column with it, with Overlaps
 * testing the shared range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Borders set on several cells at once draw around the block they form: an edge of a cell
    /// that touches another chosen cell gets no line.
    /// </summary>
    public static class StatsTableBorderHelper
    {
        public static Thickness GetBorderThickness(StatsTableCellViewModel cell, IEnumerable<StatsTableCellViewModel> cells, BorderOptions borderOptions)
        {
            // The cell itself is excluded by reference, so it never counts as its own neighbour.
            List<StatsTableCellViewModel> others = cells.Where(x => x != cell).ToList();
            // A null borderOptions gives zero on every side.
            double edge = borderOptions?.EdgeValue ?? 0;

            bool left = !others.Any(x => x.Column + x.ColumnSpan == cell.Column && Overlaps(x.Row, x.RowSpan, cell.Row, cell.RowSpan));
            // Example: a cell at column 1 with span 2 ends at column 3, so a chosen cell starting
            // at column 3 removes its right line.
            bool right = !others.Any(x => x.Column == cell.Column + cell.ColumnSpan && Overlaps(x.Row, x.RowSpan, cell.Row, cell.RowSpan));
            bool top = !others.Any(x => x.Row + x.RowSpan == cell.Row && Overlaps(x.Column, x.ColumnSpan, cell.Column, cell.ColumnSpan));
            bool bottom = !others.Any(x => x.Row == cell.Row + cell.RowSpan && Overlaps(x.Column, x.ColumnSpan, cell.Column, cell.ColumnSpan));

            return new Thickness(left ? edge : 0, top ? edge : 0, right ? edge : 0, bottom ? edge : 0);
        }

        private static bool Overlaps(int start, int span, int otherStart, int otherSpan)
        {
            // Ranges are half-open: rows 0–1 (start 0, span 2) and row 2 don't overlap, since 2 <
            // 0 + 2 fails.
            return start < otherStart + otherSpan && otherStart < start + span;
        }
    }
}
