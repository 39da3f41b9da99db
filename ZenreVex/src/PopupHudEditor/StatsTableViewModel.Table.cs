using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Buffer = ZenreVex.Common.Buffer;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The table itself: its cells, their selection and focus, its size in columns and rows, and
    /// the commands of the table's menu and keys. Every change of the table is recorded by
    /// UndoRedoManager, the undo history of the page the table is on.
    /// </summary>
    public partial class StatsTableViewModel
    {
        private ObservableCollection<StatsTableCellViewModel> _cells;
        private StatsTableCellViewModel _focusedCell;
        private int _columnsCount;
        private int _rowsCount;
        private double _actualWidth;
        private double _actualHeight;
        private bool _isSelectionEmpty = true;
        private AlignmentDialogViewModel _alignmentDialog;

        /// <summary>
        /// Cells highlighted while a postflop diagram is dragged over the table.
        /// </summary>
        private List<StatsTableCellViewModel> gqn = new List<StatsTableCellViewModel>();

        public StatsTableViewModel(StatsTable model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SelectedCells = new ObservableCollection<StatsTableCellViewModel>();
            SelectedCells.CollectionChanged += OnSelectedCellsChanged;
            InitCommands();
            SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; }

        public ObservableCollection<StatsTableCellViewModel> Cells
        {
            get => _cells;
            private set
            {
                _cells = value;
                RaisePropertyChanged(nameof(Cells));
            }
        }

        public ObservableCollection<StatsTableCellViewModel> SelectedCells { get; }

        public StatsTableCellViewModel FocusedCell
        {
            get => _focusedCell;
            set
            {
                _focusedCell = value;
                RaisePropertyChanged(nameof(FocusedCell));
            }
        }

        public int ColumnsCount
        {
            get => _columnsCount;
            private set
            {
                _columnsCount = value;
                RaisePropertyChanged(nameof(ColumnsCount));
            }
        }

        public int RowsCount
        {
            get => _rowsCount;
            private set
            {
                _rowsCount = value;
                RaisePropertyChanged(nameof(RowsCount));
            }
        }

        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            get => _actualWidth;
            set
            {
                _actualWidth = value;
                RaisePropertyChanged(nameof(ActualWidth));
            }
        }

        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            get => _actualHeight;
            set
            {
                _actualHeight = value;
                RaisePropertyChanged(nameof(ActualHeight));
            }
        }

        public bool IsSelectionEmpty
        {
            get => _isSelectionEmpty;
            set
            {
                _isSelectionEmpty = value;
                RaisePropertyChanged(nameof(IsSelectionEmpty));
            }
        }

        /// <summary>
        /// The alignment of the focused cell, or of the whole selection when no cell is focused.
        /// </summary>
        public AlignmentDialogViewModel AlignmentDialog
        {
            get => _alignmentDialog;
            set
            {
                _alignmentDialog = value;
                RaisePropertyChanged(nameof(AlignmentDialog));
            }
        }

        #region Commands

        public ICommand CopyCommand { get; private set; }
        public ICommand CutCommand { get; private set; }
        public ICommand PasteCommand { get; private set; }
        public ICommand ClearCommand { get; private set; }
        public ICommand CopyStyleCommand { get; private set; }
        public ICommand PasteStyleCommand { get; private set; }
        public ICommand MergeCommand { get; private set; }
        public ICommand AddColumnLeftCommand { get; private set; }
        public ICommand AddColumnRightCommand { get; private set; }
        public ICommand AddRowAboveCommand { get; private set; }
        public ICommand AddRowBelowCommand { get; private set; }
        public ICommand DeleteColumnCommand { get; private set; }
        public ICommand DeleteRowCommand { get; private set; }
        public ICommand MassCloneCommand { get; private set; }
        public ICommand SetBorderCommand { get; private set; }

        private void InitCommands()
        {
            CopyCommand = new RelayCommand(() => CopyCells(SelectedCells.ToList()), CanCopy);
            CutCommand = new RelayCommand(CutExecute, CanCopy);
            PasteCommand = new RelayCommand(PasteExecute, () => FocusedCell != null && Buffer.GetData<CopyStatsTableCellsData>() != null);
            ClearCommand = new RelayCommand(() => ClearCells(SelectedCells.ToList()), () => SelectedCells.Count > 0);
            CopyStyleCommand = new RelayCommand(CopyStyleExecute, () => FocusedCell != null);
            PasteStyleCommand = new RelayCommand(PasteStyleExecute, () => SelectedCells.Count > 0 && Buffer.GetData<CellStyle>() != null);
            MergeCommand = new RelayCommand(() => MergeCells(SelectedCells.ToList()), () => IsCellsMakeRectangle(SelectedCells));
            AddColumnLeftCommand = new RelayCommand(() => AddColumn(FocusedCell.Column), () => FocusedCell != null);
            AddColumnRightCommand = new RelayCommand(() => AddColumn(FocusedCell.Column + FocusedCell.ColumnSpan), () => FocusedCell != null);
            AddRowAboveCommand = new RelayCommand(() => AddRow(FocusedCell.Row), () => FocusedCell != null);
            AddRowBelowCommand = new RelayCommand(() => AddRow(FocusedCell.Row + FocusedCell.RowSpan), () => FocusedCell != null);
            DeleteColumnCommand = new RelayCommand(DeleteColumnExecute, () => FocusedCell != null && ColumnsCount > 1);
            DeleteRowCommand = new RelayCommand(DeleteRowExecute, () => FocusedCell != null && RowsCount > 1);
            MassCloneCommand = new RelayCommand(MassCloneExecute, () => GetSelectedFilterIds().Any());
            // The border edited on a cell is drawn around the block of the selected cells.
            SetBorderCommand = new RelayCommand<StatsTableCellViewModel>(x => SetBorderToSelectedCells(x.Border.Value.GetModel(new BorderOptions()), null), x => x != null && SelectedCells.Count > 0);
        }

        /// <summary>
        /// Copying takes one cell or a block of cells without holes.
        /// </summary>
        private bool CanCopy()
        {
            return SelectedCells.Count == 1 || IsCellsMakeRectangle(SelectedCells);
        }

        /// <summary>
        /// The cells go to the clipboard and are emptied, as one undo step.
        /// </summary>
        public void CutExecute()
        {
            List<StatsTableCellViewModel> cells = SelectedCells.ToList();
            CopyCells(cells, true);
            ClearCells(cells);
        }

        /// <summary>
        /// Pastes the clipboard's cells with their top left at the focused cell. Cut cells paste
        /// once.
        /// </summary>
        public void PasteExecute()
        {
            var data = Buffer.GetData<CopyStatsTableCellsData>();
            PasteCells(data.Cells);
            if (data.IsCut)
                Buffer.SetData(null);
        }

        #endregion

        public override void SetModel(StatsTable model)
        {
            Model = model;
            ColumnsCount = model.ColumnCount;
            RowsCount = model.RowCount;
            SelectedCells.Clear();
            FocusedCell = null;
            Cells = new ObservableCollection<StatsTableCellViewModel>();
            (model.Cells ?? new List<StatsTableCell>()).ForEach(x => AttachCell(new StatsTableCellViewModel(this, x, UndoRedoManager, false)));
        }

        public override StatsTable GetModel(StatsTable model)
        {
            model.ColumnCount = ColumnsCount;
            model.RowCount = RowsCount;
            model.Cells = Cells.Select(x => x.GetModel()).ToList();
            return model;
        }

        #region Cells

        /// <summary>
        /// The cell that covers the grid position, spans included; null when none does.
        /// </summary>
        public StatsTableCellViewModel GetCell(int column, int row)
        {
            return Cells.FirstOrDefault(x => x.Intersects(column, row));
        }

        public IEnumerable<StatsTableCellViewModel> GetCells(IntRect area)
        {
            return Cells.Where(x => x.Intersects(area.X, area.Y, area.Width, area.Height));
        }

        public List<StatsTableCellViewModel> GetWideCells()
        {
            return Cells.Where(x => x.IsWide()).ToList();
        }

        public StatsTableCellViewModel GetTopRightCell(IEnumerable<StatsTableCellViewModel> cells)
        {
            return cells.OrderByDescending(x => x.Column + x.ColumnSpan - 1).ThenBy(x => x.Row).FirstOrDefault();
        }

        /// <summary>
        /// True when every cell in the block from (startColumn, startRow) to (endColumn, endRow)
        /// is empty.
        /// </summary>
        public bool IsCellsDefault(int startColumn, int startRow, int endColumn, int endRow)
        {
            return GetCells(new IntRect(startColumn, startRow, endColumn - startColumn + 1, endRow - startRow + 1)).All(x => x.IsEmpty());
        }

        /// <summary>
        /// Adds a cell to the table; undo removes it. select also selects it.
        /// </summary>
        public void AddCell(StatsTableCellViewModel cell, bool select)
        {
            UndoRedoManager.Push(x => x.RemoveCell(cell), this, nameof(AddCell));
            AttachCell(cell);
            if (select)
                cell.IsSelected = true;
        }

        /// <summary>
        /// Removes a cell from the table (null does nothing); undo adds it back.
        /// </summary>
        public void RemoveCell(StatsTableCellViewModel cell)
        {
            if (cell == null || !Cells.Contains(cell))
                return;

            UndoRedoManager.Push(x => x.AddCell(cell, false), this, nameof(RemoveCell));
            if (cell.IsFocused)
                cell.IsFocused = false;
            SelectedCells.RemoveIfExists(cell);
            gqn.Remove(cell);
            DetachCell(cell);
        }

        public void SetColumnsCount(int count)
        {
            int previous = ColumnsCount;
            UndoRedoManager.Push(x => x.SetColumnsCount(previous), this, nameof(SetColumnsCount));
            ColumnsCount = count;
        }

        public void SetRowsCount(int count)
        {
            int previous = RowsCount;
            UndoRedoManager.Push(x => x.SetRowsCount(previous), this, nameof(SetRowsCount));
            RowsCount = count;
        }

        /// <summary>
        /// The step between the span fixes and the removal of a deleted column's or row's cells:
        /// undoing it lays the moved cells out again, and it records itself for the way back.
        /// </summary>
        public void PushShiftedCell()
        {
            UndoRedoManager.Push(x => x.PushShiftedCell(), this, nameof(PushShiftedCell));
            RaisePropertyChanged(nameof(Cells));
        }

        /// <summary>
        /// Joins the cells into their top left cell, which then spans them all; the others are
        /// removed. One undo step. The top left cell comes back, or null for no cells.
        /// </summary>
        public StatsTableCellViewModel MergeCells(IList<StatsTableCellViewModel> cells)
        {
            if (cells.Count == 0)
                return null;

            int minColumn = cells.Min(x => x.Column);
            int minRow = cells.Min(x => x.Row);
            int maxColumn = cells.Max(x => x.Column + x.ColumnSpan - 1);
            int maxRow = cells.Max(x => x.Row + x.RowSpan - 1);

            using (new UndoTransaction(UndoRedoManager, "Merge cells"))
            {
                StatsTableCellViewModel topLeft = cells.FirstOrDefault(x => x.Column == minColumn && x.Row == minRow) ?? GetCell(minColumn, minRow);
                cells.Where(x => x != topLeft).ToList().ForEach(RemoveCell);
                topLeft.SetColumnSpan(maxColumn - minColumn + 1);
                topLeft.SetRownSpan(maxRow - minRow + 1);
                return topLeft;
            }
        }

        public void UnhighlightAllCells()
        {
            Cells.Where(x => x.IsHighLighted).ToList().ForEach(x => x.IsHighLighted = false);
        }

        private void AttachCell(StatsTableCellViewModel cell)
        {
            cell.ParentTable = this;
            cell.Parent = this;
            cell.Selected += OnCellSelected;
            cell.Unselected += OnCellSelected;
            cell.GotFocus += OnCellFocused;
            cell.LostFocus += OnCellLostFocus;
            Cells.Add(cell);
            if (cell.IsSelected)
                SelectedCells.AddIfNotContains(cell);
        }

        private void DetachCell(StatsTableCellViewModel cell)
        {
            cell.Selected -= OnCellSelected;
            cell.Unselected -= OnCellSelected;
            cell.GotFocus -= OnCellFocused;
            cell.LostFocus -= OnCellLostFocus;
            Cells.Remove(cell);
        }

        /// <summary>
        /// Applies the alignment chosen for the selection to each selected cell, as one undo step.
        /// </summary>
        private void SwitchImageAlignment(AlignmentDialogViewModel dialog, AlignmentDialogChangedEventArgs e)
        {
            using (new UndoTransaction(UndoRedoManager, "Align cells"))
            {
                SelectedCells.ToList().ForEach(x => x.SetAlignment(e.HorizontalAlignment, e.VerticalAlignment));
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Filters shown by the selected cells.
        /// </summary>
        public IEnumerable<int> GetSelectedFilterIds()
        {
            return SelectedCells.Select(x => x.GetFilterId()).Where(x => x != 0);
        }

        public IEnumerable<int> GetFilterIds()
        {
            return GetAllFilterContainers().Select(x => x.FilterId);
        }

        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            return Cells.Select(x => x.Content).OfType<IFilterContainer>();
        }

        /// <summary>
        /// A copy of the table whose filters are the filters' clones.
        /// </summary>
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            StatsTable model = GetModel(new StatsTable()).CloneByProto();
            model.Cells.ForEach(x => massCloneHelper.CloneContentFilter(x, dialogResult));
            return new StatsTableViewModel(model, UndoRedoManager, parent);
        }

        #endregion
    }
}
