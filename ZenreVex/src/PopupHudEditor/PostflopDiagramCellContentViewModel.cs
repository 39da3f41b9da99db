/*
 * Edits a postflop diagram placed in a table: the filter it shows, its orientation and its display
 * switches. SetModel copies the saved values in, and setting FilterId looks up the filter's name
 * for display. GetModel writes back only the four saved values, so the name, the parent cell and
 * the two rectangles exist only in the editor. The diagram hangs on the top-left cell of its
 * merged area, and SetParentCell moves it to another cell.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A postflop diagram dropped onto a table: it fills the merged cells it was dropped on and
    /// shows the hands of one filter by board groups.
    /// </summary>
    public class PostflopDiagramCellContentViewModel : ViewModelBase<PostflopDiagramCellContent>, IFilterContainer, IResizableCellContent
    {
        private readonly UndoRedoManager _undoRedoManager;
        private int _filterId;
        private string _filterName;
        private bool _isVertical;
        private bool _hasPersonalOptions;
        private bool _showWeakHandsPercent;
        private StatsTableCellViewModel _parentCell;
        private RectViewModel _resizingContainerBounds;
        private RectViewModel _highlightingRectBounds;

        /// <summary>
        /// The base is told not to load the model. The undo manager and parent cell are stored
        /// first, and SetModel runs only when setModel is true, so a caller that passes false must
        /// load the model itself.
        /// </summary>
        public PostflopDiagramCellContentViewModel(PostflopDiagramCellContent diagram, StatsTableCellViewModel mostLeftTopCell, UndoRedoManager undoRedoManager, bool setModel)
            : base(diagram, false, mostLeftTopCell)
        {
            _undoRedoManager = undoRedoManager;
            _parentCell = mostLeftTopCell;
            if (setModel)
                SetModel(diagram);
        }

        public int FilterId
        {
            get => _filterId;
            set
            {
                _filterId = value;
                // An id with no filter behind it shows as "not found", while the id itself is kept
                // and saved unchanged.
                FilterName = value.GetFilter()?.Name ?? "not found";
                RaisePropertyChanged(nameof(FilterId));
            }
        }

        /// <summary>
        /// Only the FilterId setter assigns this, so the name always follows the id.
        /// </summary>
        public string FilterName
        {
            get => _filterName;
            private set
            {
                _filterName = value;
                RaisePropertyChanged(nameof(FilterName));
            }
        }

        public bool IsVertical
        {
            get => _isVertical;
            set
            {
                _isVertical = value;
                RaisePropertyChanged(nameof(IsVertical));
            }
        }

        public bool HasPersonalOptions
        {
            get => _hasPersonalOptions;
            set
            {
                _hasPersonalOptions = value;
                RaisePropertyChanged(nameof(HasPersonalOptions));
            }
        }

        public bool ShowWeakHandsPercent
        {
            get => _showWeakHandsPercent;
            set
            {
                _showWeakHandsPercent = value;
                RaisePropertyChanged(nameof(ShowWeakHandsPercent));
            }
        }

        public StatsTableCellViewModel ParentCell
        {
            get => _parentCell;
            set
            {
                _parentCell = value;
                RaisePropertyChanged(nameof(ParentCell));
            }
        }

        /// <summary>
        /// Where the diagram may be resized to, relative to its cell.
        /// </summary>
        public RectViewModel ResizingContainerBounds
        {
            get => _resizingContainerBounds;
            set
            {
                _resizingContainerBounds = value;
                RaisePropertyChanged(nameof(ResizingContainerBounds));
            }
        }

        /// <summary>
        /// Like ResizingContainerBounds, this is never written to the model.
        /// </summary>
        public RectViewModel HighlightingRectBounds
        {
            get => _highlightingRectBounds;
            set
            {
                _highlightingRectBounds = value;
                RaisePropertyChanged(nameof(HighlightingRectBounds));
            }
        }

        /// <summary>
        /// Both the typed ParentCell and the base Parent are updated, so code that reads either one
        /// sees the same cell.
        /// </summary>
        public void SetParentCell(StatsTableCellViewModel vell)
        {
            ParentCell = vell;
            Parent = vell;
        }

        public override void SetModel(PostflopDiagramCellContent model)
        {
            // Model is replaced first, so from here on this view model edits the instance passed
            // in.
            Model = model;
            FilterId = model.FilterId;
            IsVertical = model.IsVertical;
            HasPersonalOptions = model.HasPersonalOptions;
            ShowWeakHandsPercent = model.ShowWeakHandsPercent;
        }

        public override PostflopDiagramCellContent GetModel(PostflopDiagramCellContent model)
        {
            model.FilterId = FilterId;
            model.IsVertical = IsVertical;
            model.HasPersonalOptions = HasPersonalOptions;
            model.ShowWeakHandsPercent = ShowWeakHandsPercent;
            return model;
        }

        /// <summary>
        /// Gives, for example, "Postflop diagram: not found" when the filter is missing.
        /// </summary>
        public override string ToString()
        {
            return "Postflop diagram: " + FilterName;
        }
    }
}
