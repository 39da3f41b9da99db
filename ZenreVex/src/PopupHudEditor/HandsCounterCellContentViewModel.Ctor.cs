using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandsCounterCellContentViewModel
    {
        /// <summary>
        /// The undo manager is set before the model is loaded, so the font options get it.
        /// </summary>
        public HandsCounterCellContentViewModel(HandsCounterCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }
    }
}
