using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        /// <summary>
        /// The undo manager and table are set before the model is loaded, as the background,
        /// border and content take them from the cell. Loading records nothing for undo.
        /// </summary>
        public StatsTableCellViewModel(StatsTableViewModel parentTable, StatsTableCell model, UndoRedoManager undoRedoManager, bool isSelected)
            : base(model, false, parentTable)
        {
            UndoRedoManager = undoRedoManager;
            ParentTable = parentTable;
            SetModel(model);
            if (isSelected)
                IsSelected = true;
        }

        /// <summary>
        /// A copy of the cell as it is now, for the clipboard and cloning; changing it changes
        /// nothing in the cell.
        /// </summary>
        public StatsTableCell Cell => GetModel(Model.CloneByProto()).CloneByProto();

        public int WidthInColumns => ColumnSpan;

        public int HeightInRows => RowSpan;

        public void DecrementColumnSpan(int delta)
        {
            IncrementColumnSpan(-delta);
        }

        public void DecrementRowSpan(int delta)
        {
            IncrementRowSpan(-delta);
        }

        /// <summary>
        /// True when the cell covers the grid position, its spans included.
        /// </summary>
        public bool IsCellPresent(int column, int row)
        {
            return Intersects(column, row);
        }

        /// <summary>
        /// Empties the cell: its content becomes empty text. One undo step.
        /// </summary>
        public void ClearCell()
        {
            SetTextContent(string.Empty);
        }
    }
}
