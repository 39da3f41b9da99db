using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthTabViewModel
    {
        /// <summary>
        /// The undo manager is set before the filter is loaded, as the expression panel is made
        /// with it.
        /// </summary>
        public HandStrengthTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel, object parent) : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }
    }
}
