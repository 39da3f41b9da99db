using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        #region Commands handlers
        public void PasteStyleExecute()
        {
            using (new UndoTransaction(UndoRedoManager, "PasteStyle"))
            {
                //Apply copied style to "SelectedCells"
                var bufferCellStyle = Buffer.GetData<CellStyle>();
                // If the buffer holds no CellStyle, the transaction completes with no changes.
                if (bufferCellStyle != null)
                {
                    // The focused cell is the style source when copying, so it is left unchanged;
                    // each target gets its own clone of the buffered style.
                    foreach (var cell in SelectedCells.Where(c => !c.IsFocused))
                    {
                        cell.ApplyStyle(bufferCellStyle.CloneByProto());
                    }
                }
            }
        }
        public void CopyStyleExecute()
        {
            // The style is deep-copied into the buffer so later edits to the focused cell don't
            // change what gets pasted.
            Buffer.SetData(new ObjectCopierProto().Clone(FocusedCell.GetStyle()));
        }
        public void DeleteColumnExecute()
        {
            int focusedColumnIdx = FocusedCell.Column;
            int focusedRowIdx = FocusedCell.Row;
            DeleteColumn(FocusedCell.Column);
            // After deletion the column index of the focused cell points at the former right
            // neighbour; if none exists (the last column was deleted), focus falls back to the
            // column on the left.
            StatsTableCellViewModel cell = GetCell(focusedColumnIdx, focusedRowIdx) ?? GetCell(focusedColumnIdx - 1, focusedRowIdx);
            if (cell != null)
            {
                cell.IsFocused = true;
            }
        }
        public void DeleteRowExecute()
        {
            // With no focused cell there is no row to delete; DeleteColumnExecute has no such
            // check.
            if (FocusedCell == null)
            {
                return;
            }
            int focusedColumnIdx = FocusedCell.Column;
            int focusedRowIdx = FocusedCell.Row;
            DeleteRow(FocusedCell.Row);
            // After deletion the focused row index refers to the row that moved up; if the last
            // row was deleted, focus falls back to the row above.
            StatsTableCellViewModel cell = GetCell(focusedColumnIdx, focusedRowIdx) ?? GetCell(focusedColumnIdx, focusedRowIdx - 1);
            if (cell != null)
            {
                cell.IsFocused = true;
            }
        }
        public void MassCloneExecute()
        {
            // Filter ids are deduplicated before the dialog is shown; a null result means the
            // dialog was cancelled and nothing is changed.
            MassCloneDialogResult massCloneDialogResult = Workflow.Get<IMassCloneDialogService>().ShowDialog(GetSelectedFilterIds().Distinct().ToList());
            if (massCloneDialogResult == null)
            {
                return;
            }
            using (new UndoTransaction(this.UndoRedoManager, "Mass Clone"))
            {
                var helper = new MassCloneHelper();
                helper.CloneSelectedCellsInserted(this, massCloneDialogResult);
            }
        }
        #endregion

        #region Command subroutines
        public void ClearCells(IEnumerable<StatsTableCellViewModel> cells)
        {
            // All cells are cleared in one transaction, so a single undo restores them together.
            using (new UndoTransaction(UndoRedoManager, "Clear cells"))
            {
                cells.ForEach(cell => cell.ClearCell());
            }
        }

        public void CopyCells(IList<StatsTableCellViewModel> cells, bool toCut = false)
        {
            int minColumn = cells.Min(c => c.Column);
            int minRow = cells.Min(c => c.Row);
            var cellModels = cells.Select(cell => cell.Cell).ToList();
            // The copied cell models are rebased so the top-left of the copied block is column 0,
            // row 0; PasteCells then adds the focused cell's position. Example: cells at (3,2) and
            // (4,3) are stored as (0,0) and (1,1).
            cellModels.ForEach(cellModel => cellModel.Column -= minColumn);
            cellModels.ForEach(cellModel => cellModel.Row -= minRow);
            Buffer.SetData(new CopyStatsTableCellsData(cellModels, toCut, this, minColumn, minRow));
        }

        public void PasteCells(IList<StatsTableCell> cells)
        {
            using (new UndoTransaction(UndoRedoManager, "Paste cells"))
            {
                // The pasted block size is the largest cell extent. Example: focused at (2,1) with
                // a block 3 wide and 2 tall gives ending column 4 and ending row 2.
                int selectedCellsWidth = cells.Max(cell => cell.WidthInColumns);
                int selectedCellsHeight = cells.Max(cell => cell.HeightInRows);
                int startingColumn = FocusedCell.Column;
                int startingRow = FocusedCell.Row;
                int endingColumn = (startingColumn + selectedCellsWidth) - 1;
                int endingRow = (startingRow + selectedCellsHeight) - 1;
                for (int currentRow = startingRow; currentRow <= endingRow; currentRow++)
                {
                    // A row is inserted before each target row that already holds non-default
                    // cells, so existing content is pushed down rather than overwritten.
                    if (!this.IsCellsDefault(startingColumn, currentRow, endingColumn, currentRow))
                    {
                        if (currentRow <= this.RowsCount)
                        {
                            AddRow(currentRow);
                        }
                    }
                }
                // The table is grown until the ending row and column exist, appending before the
                // last row or column each time.
                while ((endingRow + 1) > this.RowsCount)
                {
                    AddRow(RowsCount - 1);
                }

                while ((endingColumn + 1) > this.ColumnsCount)
                {
                    AddColumn(ColumnsCount - 1);
                }

                //Insert cells into StatsTable
                foreach (StatsTableCell cell in cells)
                {
                    // Each pasted model is cloned, so pasting the same buffer again creates new
                    // cells instead of sharing models.
                    var cellVm = new StatsTableCellViewModel(this, cell.CloneByProto(), UndoRedoManager, false);
                    cellVm.Column += startingColumn;
                    cellVm.Row += startingRow;

                    // A single-cell paste replaces only the cell at its position; a spanning cell
                    // first removes every cell inside its rectangle so no cells overlap.
                    if (cellVm.ColumnSpan == 1 && cellVm.RowSpan == 1)
                    {
                        RemoveCell(GetCell(cellVm.Column, cellVm.Row));
                    }
                    else
                    {
                        Cells.Where(c => (c.Column >= cellVm.Column && c.Column < (cellVm.Column + cellVm.ColumnSpan)) &&
                                         (c.Row >= cellVm.Row && c.Row < (cellVm.Row + cellVm.RowSpan))).ToList().ForEach(RemoveCell);
                    }
                    AddCell(cellVm, true);
                }
            }
        }

        /// <summary>
        /// Inserts one column on specified index.
        /// </summary>
        public void AddColumn(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Add column"))
            {
                SetColumnsCount(ColumnsCount + 1);
                ShiftCells(index, 0, 1, 0);

                // Only cells spanning more than one column can straddle the inserted column. Such
                // a cell is widened once even when it covers several rows, which widenedCells
                // tracks; rows it doesn't cover get a new empty text cell at the inserted column.
                var wideCells = Cells.Where(c => c.WidthInColumns > 1).ToList();
                var widenedCells = new List<StatsTableCellViewModel>();
                //Fix cells (that occupy added column, but has column < addedColumn) +1 width
                for (int rowIdx = 0; rowIdx < RowsCount; ++rowIdx)
                {
                    // A cell straddles the insert point when it starts left of index and ends past
                    // it. Example: Column 1, ColumnSpan 3, insert at 2 gives 1 < 2 and 4 > 2, so
                    // its span grows to 4.
                    var columnCellVm = wideCells.FirstOrDefault(existedCell =>
                        ((existedCell.Column + existedCell.ColumnSpan) > index)
                        && (existedCell.Column < index)
                        && (existedCell.Row <= rowIdx)
                        && ((existedCell.Row + existedCell.RowSpan) > rowIdx));
                    if ((columnCellVm != null) && !widenedCells.Contains(columnCellVm))
                    {
                        columnCellVm.IncrementColumnSpan(1);
                        widenedCells.Add(columnCellVm);
                    }
                    else if (columnCellVm == null)
                    {
                        AddCell(new StatsTableCellViewModel(this, new global::ZenreVex.Model.StatsTableCell(index, rowIdx, new TextCellContent()), UndoRedoManager, false), true);
                    }
                }
            }
        }
        /// <summary>
        /// Removes column on specified index. Index should be 0 &lt;= index &lt; this.ColumnsCount.
        /// </summary>
        public void DeleteColumn(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Delete column"))
            {
                SetColumnsCount(ColumnsCount - 1);

                //Fix width of cells (that previous occupy deleted column)
                foreach (StatsTableCellViewModel cell in GetWideCells().Where(cell => cell.Column <= index))
                {
                    // Wide cells covering the deleted column lose one column of span before the
                    // column's cells are removed and the cells to the right shift left by one.
                    if ((cell.Column <= index) && ((cell.Column + cell.ColumnSpan) > index))
                    {
                        cell.DecrementColumnSpan(1);
                    }
                }
                // This pushes an undo action that calls PushShiftedCell; it sits between the span
                // fixes and the removal of the column's cells.
                UndoRedoManager.Push(c => c.PushShiftedCell(), this, "");

                //Remove cells that occupy removed column
                Cells.Where(cell => cell.Column == index).ToList().ForEach(cell => RemoveCell(cell));

                ShiftCells(index + 1, 0, -1, 0);
             }
        }

        /// <summary>
        /// Deletes multiple columns. Firstly find all cells on this <see cref="indexes" />, remove them and columns, then fix width of every cell.
        /// </summary>
        public void DeleteColumns(List<int> indexes)
        {
            int maxColumn = indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Columns"))
            {
                //Remove cells that span multiple columns although one of the columns is deleted
                Cells.Where(cellVm => cellVm.Column <= maxColumn
                                    && cellVm.Column + cellVm.WidthInColumns - 1 >= maxColumn)
                                    .ToList().ForEach(cell => RemoveCell(cell));

                // Indexes are sorted descending before the per-column deletions that follow, so
                // each deletion leaves the remaining indexes in place.
                indexes.SortBy(i => -i);

                //Remove cells on leftmost columns that wasn't removed previously
                indexes.ForEach(DeleteColumn);
            }
        }
        /// <summary>
        /// Inserts one row on specified index.
        /// </summary>
        public void AddRow(int index)
        {
            // index may equal RowsCount to append after the last row; anything larger throws.
            // PasteCells relies on this bound by checking currentRow <= RowsCount.
            if (index > RowsCount)
            {
                throw new InvalidOperationException(string.Format(
                    "Trying to add row with {0} = {1} into table with RowCount = {2}", "index", index, RowsCount));
            }
            using (new UndoTransaction(UndoRedoManager, "Add row"))
            {
                SetRowsCount(RowsCount + 1);
                ShiftCells(0, index, 0, 1);

                var tallCells = Cells.Where(c => c.HeightInRows > 1).ToList();
                var heightenedCells = new List<StatsTableCellViewModel>();
                //Fix cells (that occupy added row, but has row < addedRow) +1 height
                for (int columnIdx = 0; columnIdx < ColumnsCount; ++columnIdx)
                {
                    // This mirrors AddColumn vertically: a tall cell starting above index and
                    // ending past it gains one row of span, once only; columns without one get a
                    // new empty text cell in the inserted row.
                    var cellOnPreviousRow = tallCells.FirstOrDefault(existedCell =>
                        ((existedCell.Row + existedCell.RowSpan) > index)
                        && (existedCell.Row < index)
                        && (existedCell.Column <= columnIdx)
                        && ((existedCell.Column + existedCell.ColumnSpan) > columnIdx));
                    if ((cellOnPreviousRow != null) && !heightenedCells.Contains(cellOnPreviousRow))
                    {
                        cellOnPreviousRow.IncrementRowSpan(1);
                        heightenedCells.Add(cellOnPreviousRow);
                    }
                    else if (cellOnPreviousRow == null)
                    {
                        AddCell(new StatsTableCellViewModel(this, new global::ZenreVex.Model.StatsTableCell(columnIdx, index, new TextCellContent()), UndoRedoManager, false), true);
                    }
                }
            }
        }

        /// <summary>
        /// Removes row on specified index. Index should be 0 &lt;= index &lt; this.RowsCount.
        /// </summary>
        public void DeleteRow(int index)
        {
            using (new UndoTransaction(UndoRedoManager, "Delete row"))
            {
                SetRowsCount(RowsCount - 1);

                //Fix height of cells (that previous occupy deleted row)
                foreach (StatsTableCellViewModel cell in GetWideCells().Where(cell => cell.Row <= index))
                {
                    // Tall cells covering the deleted row lose one row of span before the row's
                    // cells are removed and the rows below shift up.
                    if ((cell.Row <= index) && ((cell.Row + cell.RowSpan) > index))
                    {
                        cell.DecrementRowSpan(1);
                    }
                }
                UndoRedoManager.Push(c => c.PushShiftedCell(), this, "");

                //Remove cells that occupy removed row
                Cells.Where(cell => cell.Row == index).ToList().ForEach(cell => RemoveCell(cell));

                ShiftCells(0, index + 1, 0, -1);
            }
        }

        /// <summary>
        /// Deletes multiple rows. Firstly find all cells on this <see cref="indexes" />, remove them and rows, then fix height of every cell.
        /// </summary>
        public void DeleteRows(List<int> indexes)
        {
            int maxRow = indexes.Max();
            using (new UndoTransaction(UndoRedoManager, "Delete Rows"))
            {
                //Remove cells that span multiple rows although one of the rows is deleted
                Cells.Where(cellVm => cellVm.Row <= maxRow
                                    && cellVm.Row + cellVm.HeightInRows - 1 >= maxRow)
                                    .ToList().ForEach(cell => RemoveCell(cell));

                // Indexes are sorted descending before the per-row deletions that follow, so each
                // deletion leaves the remaining indexes in place.
                indexes.SortBy(i => -i);

                //Remove cells on topmost rows that wasn't removed previously
                indexes.ForEach(DeleteRow);
            }
        }

        /// <summary>
        /// Performs shifting all cells that located after (or equals to) startColumn along x-axis and all cells that located after/equals startRow along y-axis on dx/dy.
        /// If you merge column that will shift cells and it is on columnIdx (and rowIdx) less than startColumn (startRow) then that function won't 
        /// shift column (or row) that you have merged. Ergo columnIdx_new (and columnIdx_row) on the merging column (or row) won't be changed
        /// and will be equal to columnIdx (and rowIdx).
        /// </summary>
        /// <param name="startColumn">Start shifting columns.</param>
        /// <param name="startRow">Start shifting rows.</param>
        /// <param name="dx">dx for Column index of cells.</param>
        /// <param name="dy">dy for Row index of cells.</param>
        public void ShiftCells(int startColumn, int startRow, int dx, int dy)
        {
            // The inverse shift is pushed first, so undo moves the same cells back by -dx/-dy from
            // where they start after this shift. Cells whose layout is PostflopStreet are never
            // moved by this method.
            UndoRedoManager.Push(c => c.ShiftCells(startColumn + dx, startRow + dy, -dx, -dy), this, "");
            foreach (StatsTableCellViewModel cell in Cells.Where(cell => cell.Column >= startColumn && cell.Row >= startRow && cell.Cell.LayoutType != LayoutElementType.PostflopStreet))
            {
                cell.Column += dx;
                cell.Row += dy;
            }
        }
        #endregion
    }

}
