/*
 * System stat cell for stack size in big blinds. It passes construction to
 * SystemStatCellContentViewModel and only overrides the display name.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class StacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        #region Constructors

        public StacksizeCellContentViewModel(StacksizeCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true) : base(model, undoRedoManager, parent, setModel)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// This read-only name is fixed per class, so all stack size cells show the same label.
        /// </summary>
        public override string Name => "Stack size in bb";

        #endregion
    }
}
