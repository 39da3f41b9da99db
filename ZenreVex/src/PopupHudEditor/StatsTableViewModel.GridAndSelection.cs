/*
 * Keeps the table's cell selection, cell geometry and postflop-diagram drops in step with the
 * cells' own state. Cell events update SelectedCells, and the collection-changed handler then
 * refreshes IsSelectionEmpty and the display-options marker. The geometry helpers turn cell actual
 * sizes into column widths, row heights and bounding rectangles for hit-testing. During a drag,
 * OnDragOver highlights the target block and remembers it in gqn. Receive then reads gqn to clear
 * that highlight after growing the table, merging the block and installing the diagram, all inside
 * one undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>,
        IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        /// <summary>
        /// Shows the marker only when every selected cell has the same display options and those
        /// options are not the default. With an empty selection, or 100 or more selected cells, the
        /// method returns without touching any existing markers.
        /// </summary>
        public void UpdateDisplayOptionsMarkerOnSelection()
        {
            if (SelectedCells.Count < 1)
                return;

            if (SelectedCells.Count < 100)
            {
                // Markers are cleared first, so an earlier marker does not linger when the options
                // now differ or are the default.
                HideDisplayOptionsMarkers(SelectedCells);

                var firstOptions = SelectedCells[0].DisplayOptions.GetModel();
                if (firstOptions.IsDefault() || SelectedCells.Any(c => !c.DisplayOptions.GetModel().Equals(firstOptions)))
                    return;

                GetTopRightCell(SelectedCells).IsDisplayOptionsMarkerShown = true;
            }
        }

        #region Borders

        /// <summary>
        /// Works out each selected single cell's selection-border thickness from its neighbours.
        /// Thickness is 0 on a side where the neighbouring grid position is marked, and 1
        /// otherwise, including at the table edge.
        /// </summary>
        public void UpdateSelectionBorders()
        {
            bool[][] grid;

            // The grid is indexed [column][row], and only the anchor positions of selected spanned
            // cells are marked in it. For example, a selected single cell at column 2, row 3 whose
            // left neighbour is the anchor of a selected merged cell gets Thickness(0,1,1,1).
            grid = new bool[ColumnsCount][];
            for (int i = 0; i < ColumnsCount; i++)
            {
                grid[i] = new bool[RowsCount];
            }

            //filling grid
            foreach (StatsTableCellViewModel cell in SelectedCells.Where(c => c.ColumnSpan > 1 || c.RowSpan > 1))
            {
                grid[cell.Column][cell.Row] = true;
            }

            foreach (StatsTableCellViewModel cell in SelectedCells.Where(c => c.ColumnSpan == 1 && c.RowSpan == 1))
            {
                int row = cell.Row;
                int col = cell.Column;

                int left = col != 0 && grid[col - 1][row] ? 0 : 1;
                int top = row != 0 && grid[col][row-1] ? 0 : 1;
                int right = col != ColumnsCount-1 && grid[col+1][row] ? 0 : 1;
                int bottom = row != RowsCount-1 && grid[col][row+1] ? 0 : 1;

                cell.SelectionBorderThickness = new Thickness(left, top, right, bottom);
            }
        }

        #endregion

        #region Table Grid

        /// <summary>
        /// Returns the width of the first single-span cell starting in this column. Otherwise it
        /// returns the full width of the cell with the smallest span starting there; of spans 3 and
        /// 2, the span-2 cell wins, and the first one found wins a tie. If no cell starts in the
        /// column, the result is 0.
        /// </summary>
        public double GetColumnActualWidth(int column)
        {
            double width = default(double);
            var minSpan = Int32.MaxValue;

            foreach (StatsTableCellViewModel cell in Cells.Where(c => c.Column == column))
            {
                if (cell.ColumnSpan == 1)
                {
                    return cell.ActualWidth;
                }

                if (cell.ColumnSpan < minSpan)
                {
                    minSpan = cell.ColumnSpan;
                    width = cell.ActualWidth;
                }
            }

            return width;
        }

        /// <summary>
        /// Adds up the per-column widths, so a span of 0 or less gives 0.
        /// </summary>
        public double GetColumnsActualWidth(int startColumn, int columnSpan)
        {
            double width = default(double);

            for (int i = startColumn; i < startColumn + columnSpan; i++)
            {
                width += GetColumnActualWidth(i);
            }

            return width;
        }

        /// <summary>
        /// Mirrors GetColumnActualWidth for rows: a single-span cell's height, else the height of
        /// the smallest-span cell, else 0.
        /// </summary>
        public double GetRowActualHeight(int row)
        {
            double height = default(double);
            var minSpan = Int32.MaxValue;

            foreach (StatsTableCellViewModel cell in Cells.Where(c => c.Row == row))
            {
                if (cell.RowSpan == 1)
                {
                    return cell.ActualHeight;
                }

                if (cell.RowSpan < minSpan)
                {
                    minSpan = cell.RowSpan;
                    height = cell.ActualHeight;
                }
            }

            return height;
        }

        public double GetRowsActualHeight(int startRow, int rowSpan)
        {
            var height = 0d;
            for (int i = startRow; i < startRow + rowSpan; i++)
            {
                height += GetRowActualHeight(i);
            }

            return height;
        }

        /// <summary>
        /// The offset is the sum of all preceding column widths and row heights. The size comes
        /// from the cell itself, so a merged cell's rectangle covers its whole span.
        /// </summary>
        public Rect GetCellBounds(StatsTableCellViewModel cell)
        {
            double left = default(double), top = default(double);

            for (int i = 0; i < cell.Column; i++)
            {
                left += GetColumnActualWidth(i);
            }

            for (var i = 0; i < cell.Row; i++)
            {
                top += GetRowActualHeight(i);
            }

            return new Rect(left, top, cell.ActualWidth, cell.ActualHeight);
        }

        /// <summary>
        /// Zeroes the table's size and asks each cell to reset its own.
        /// </summary>
        public void SetDefaultActualSize()
        {
            ActualHeight = 0;
            ActualWidth = 0;
            Cells.ForEach(c => c.SetActualSizeToDefault());
        }

        /// <summary>
        /// The column rectangle runs the full table height, and a row rectangle runs the full table
        /// width.
        /// </summary>
        public Rect GetColumnBounds(int column)
        {
            double left = default(double);

            for (int i = 0; i < column; i++)
            {
                left += GetColumnActualWidth(i);
            }

            return new Rect(left, 0, GetColumnActualWidth(column), ActualHeight);
        }

        public Rect GetRowBounds(int row)
        {
            double top = default(double);

            for (int i = 0; i < row; i++)
            {
                top += GetRowActualHeight(i);
            }

            return new Rect(0, top, ActualWidth, GetRowActualHeight(row));
        }

        public bool IsColumnIntersectsWith(int col, Rect area)
        {
            return area.IntersectsWith(GetColumnBounds(col));
        }

        public bool IsRowIntersectsWith(int row, Rect area)
        {
            return area.IntersectsWith(GetRowBounds(row));
        }

        /// <summary>
        /// Evaluated lazily, so bounds are recomputed on every enumeration, and each cell costs a
        /// walk over the columns and rows before it.
        /// </summary>
        public IEnumerable<StatsTableCellViewModel> GetCellsIntersectingWith(Rect area)
        {
            foreach (StatsTableCellViewModel cell in this.Cells)
            {
                var cellRect = GetCellBounds(cell);

                if (area.IntersectsWith(cellRect))
                {
                    yield return cell;
                }
            }
        }

        #endregion

        /// <summary>
        /// All cells change within one undo step. Each cell's thickness depends on where it sits
        /// within the selection. When borderOptions is null, template.Value decides the thickness,
        /// while the null borderOptions is still passed on to SetBorder.
        /// </summary>
        public void SetBorderToSelectedCells(BorderOptions borderOptions, Template<BorderOptions> template)
        {
            using (new UndoTransaction(UndoRedoManager, "SetBorderToSelectedCells"))
            {
                foreach (StatsTableCellViewModel cell in SelectedCells)
                {
                    cell.SetBorder(StatsTableBorderHelper.GetBorderThickness(cell, SelectedCells, borderOptions ?? template.Value), borderOptions, template);
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Keeps SelectedCells in step with the cell's IsSelected flag. When no cell has focus, a
        /// new alignment dialog replaces the current one.
        /// </summary>
        private void OnCellSelected(StatsTableCellViewModel cell)
        {
            if (cell.IsSelected)
            {
                SelectedCells.AddIfNotContains(cell);
            }
            else
            {
                SelectedCells.RemoveIfExists(cell);
            }

            if (FocusedCell == null)
                ShowAlignmentDialog();
        }

        /// <summary>
        /// The previous focus holder is cleared so that only one cell is focused. A focused cell
        /// always joins the selection, and its own alignment dialog becomes the table's.
        /// </summary>
        private void OnCellFocused(StatsTableCellViewModel cell)
        {
            if (FocusedCell != null && FocusedCell.IsFocused)
                FocusedCell.IsFocused = false;

            FocusedCell = cell;
            SelectedCells.AddIfNotContains(cell);

            AlignmentDialog = cell.AlignmentDialog;
        }

        /// <summary>
        /// Clears FocusedCell only when the cell losing focus is the current one, so a late event
        /// from an older cell does not undo a newer focus.
        /// </summary>
        private void OnCellLostFocus(StatsTableCellViewModel cell)
        {
            if (cell == FocusedCell)
                FocusedCell = null;
        }

        private void OnSelectedCellsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsSelectionEmpty = SelectedCells.Count == 0;
            UpdateDisplayOptionsMarkerOnSelection();
        }

        private void HideDisplayOptionsMarkers(IEnumerable<StatsTableCellViewModel> cells)
        {
            cells.ForEach(cell => cell.IsDisplayOptionsMarkerShown = false);
        }

        /// <summary>
        /// Returns false for zero or one cell. It builds the bounding box from each cell's span
        /// end, then requires every position in the box to be covered by some cell. Four single
        /// cells at (0,0), (1,0), (0,1) and (1,1) give true; drop any one of them and the scan
        /// returns false at the gap.
        /// </summary>
        public static bool IsCellsMakeRectangle(IList<StatsTableCellViewModel> cells)
        {
            if (cells.Count <= 1)
                return false;

            int minColumn = Int32.MaxValue;
            int maxColumn = 0;
            int minRow = Int32.MaxValue;
            int maxRow = 0;

            foreach (StatsTableCellViewModel cell in cells)
            {
                if (cell.Column < minColumn)
                {
                    minColumn = cell.Column;
                }

                if (cell.Row < minRow)
                {
                    minRow = cell.Row;
                }

                if (cell.Column + cell.ColumnSpan - 1 > maxColumn)
                {
                    maxColumn = cell.Column + cell.ColumnSpan - 1;
                }

                if (cell.Row + cell.RowSpan - 1 > maxRow)
                {
                    maxRow = cell.Row + cell.RowSpan - 1;
                }
            }

            if (maxColumn - minColumn < 0 || maxRow - minRow < 0)
                return false;

            for (int column = minColumn; column <= maxColumn; column++)
            {
                for (int row = minRow; row <= maxRow; row++)
                {
                    if (!cells.Any(cell => cell.IsCellPresent(column, row)))
                        return false;
                }
            }

            return cells.All(cell => cell.Column + cell.ColumnSpan - 1 <= maxColumn &&
                                     cell.Row + cell.RowSpan - 1 <= maxRow);
        }

        private void ShowAlignmentDialog()
        {
            // Each call makes a new dialog and subscribes SwitchImageAlignment to that new
            // instance.
            AlignmentDialog = new AlignmentDialogViewModel();
            AlignmentDialog.AlignmentChanged += SwitchImageAlignment;
        }

        private void OnPositionChanged(StatsTableCellViewModel obj)
        {
        }

        #endregion

        #region IDropReceiver

        /// <summary>
        /// Highlights the cells under the diagram's target block and unhighlights those from the
        /// previous call that fall outside it. gqn then holds the new set for the next drag-over
        /// and for Receive. The method always accepts the drop.
        /// </summary>
        public bool OnDragOver(PostflopDiagramDragInfo dragInfo)
        {
            IntRect cellsToInsert = GetCellsToInsertPostlopDiagram(dragInfo);
            var cellsToHighlight = GetCells(cellsToInsert).ToList();

            cellsToHighlight.ForEach(t => t.IsHighLighted = true);
            gqn.Where(c => !cellsToHighlight.Contains(c)).ForEach(c => c.IsHighLighted = false);

            gqn = cellsToHighlight;


            return true;
        }

        /// <summary>
        /// Everything here forms a single undo step, so undoing the drop reverses any table growth,
        /// the merge and the new content together.
        /// </summary>
        public void Receive(PostflopDiagramDragInfo dragInfo)
        {
            using (var undoTransaction = new UndoTransaction(UndoRedoManager, "ReceivePostlopDiagram"))
            {
                var cellsToInsert = GetCellsToInsertPostlopDiagram(dragInfo);

                // The target block is computed before the table grows. When the diagram is wider
                // than the table its column is clamped to 0, so appending columns until the count
                // reaches the diagram's width makes the block fit.
                while (ColumnsCount < cellsToInsert.Width)
                {
                    AddColumn(ColumnsCount - 1);
                }

                while (RowsCount < cellsToInsert.Height)
                {
                    AddRow(RowsCount - 1);
                }

                // The merged block's top-left cell receives the diagram. That cell is set to
                // stretch with no padding so the diagram fills it.
                var mostLeftTopCell = MergeCells(GetCells(cellsToInsert).ToList());
                mostLeftTopCell.SetContent(new PostflopDiagramCellContentViewModel(dragInfo.Diagram,
                    mostLeftTopCell, this.UndoRedoManager, true));

                gqn.ForEach(t => t.IsHighLighted = false);

                mostLeftTopCell.SetAlignment(System.Windows.HorizontalAlignment.Stretch,
                    System.Windows.VerticalAlignment.Stretch);

                mostLeftTopCell.SetPadding(new Thickness());
            }
        }

        /// <summary>
        /// The target is shifted left or up by as much as it would overflow, then clamped at 0.
        /// With 5 columns, a drop at column 4 and a 3-column diagram, the overflow is 5-(4+3)=-2,
        /// so the block starts at column 2. A 7-column diagram gives 4-6=-2, which is clamped to 0.
        /// </summary>
        public IntRect GetCellsToInsertPostlopDiagram(PostflopDiagramDragInfo dragInfo)
        {
            // if we are in last column and it will sizeUp could go beyond we will lefty move to left
            // and if it go beyond left border we will push right
            int col = Math.Max(0, dragInfo.DropColumn +
                Math.Min(0, ColumnsCount - (dragInfo.DropColumn + dragInfo.Columns)));


            int row = Math.Max(0, dragInfo.DropRow +
                Math.Min(0, RowsCount - (dragInfo.DropRow + dragInfo.Rows)));

            var cellsToInsert = new IntRect(col, row, dragInfo.Columns, dragInfo.Rows);
            return cellsToInsert;
        }

        #endregion




        #region Helpers

        /// <summary>
        /// Estimates the size from a fixed base width or height per cell plus the default cell
        /// padding. With padding 2 on the left and right, 3 columns give 3*(25+4)=87.
        /// </summary>
        public static Size GetEstimatedTableSize(int columns, int rows)
        {
            return new Size(
                columns * (25 + StatsTableCell.Default.Padding.Left + StatsTableCell.Default.Padding.Right),
                rows * (19 + StatsTableCell.Default.Padding.Top + StatsTableCell.Default.Padding.Bottom));
        }

        #endregion
    }
}
