using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemViewModel
    {
        /// <summary>
        /// Content is set before the model is loaded, so the item is the content's parent from the
        /// start. Nothing of the loading is recorded for undo.
        /// </summary>
        public StatPageItemViewModel(StatPageItem item, ViewModelBase content, UndoRedoManager undoRedoManager, object parent)
            : base(item, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            Content = content;
            SetModel(item);
            MinWidth = StatsTableCellViewModel.MinContentWidth;
            MinHeight = StatsTableCellViewModel.MinContentHeight;
            CopyPageItemCommand = new RelayCommand(OnBufferableInWorkingArea);
        }
    }
}
