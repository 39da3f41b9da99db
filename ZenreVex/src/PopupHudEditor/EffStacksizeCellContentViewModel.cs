/*
 * System stat cell for effective stack size in big blinds. Construction passes straight to
 * SystemStatCellContentViewModel; the only override is the fixed display name.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        #region Constructors

        public EffStacksizeCellContentViewModel(EffStacksizeCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true) : base(model, undoRedoManager, parent, setModel)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name is computed and has no setter, so it can never be renamed.
        /// </summary>
        public override string Name => "Effective stack size in bb";

        #endregion
    }
}
