using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class BetSizingTabViewModel
    {
        /// <summary>
        /// The undo manager is set before the filter is loaded, as the list is made with it.
        /// </summary>
        public BetSizingTabViewModel(Filter model, UndoRedoManager undoRedoManager, object parent) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            SetModel(model);
        }
    }
}
