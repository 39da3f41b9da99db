/*
 * System stat cell for the effective stack size against the hero's stack, in big blinds. It adds
 * nothing to SystemStatCellContentViewModel except a fixed display name.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeVsHeroCellContentViewModel : SystemStatCellContentViewModel
    {
        #region Constructors

        public EffStacksizeVsHeroCellContentViewModel(EffStacksizeVsHeroCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true) : base(model, undoRedoManager, parent, setModel)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name is a constant expression, so no change notification is ever needed for it.
        /// </summary>
        public override string Name => "Effective stack size vs. Hero's stack in bb";

        #endregion
    }
}
