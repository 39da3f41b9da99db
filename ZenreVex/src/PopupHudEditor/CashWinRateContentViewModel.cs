/*
 * Text cell view model for the cash win rate stat. All behaviour comes from
 * TextCellContentViewModel; this class only supplies its display label through ToString.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class CashWinRateContentViewModel : TextCellContentViewModel
    {

        #region Constructors

        public CashWinRateContentViewModel(CashWinRateCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true) : base(model, undoRedoManager, parent, setModel)
        {

        }

        #endregion

        #region Methods

        public override string ToString()
        {
            // This fixed label is what list or combo displays show when they render the item
            // through ToString.
            return "Cash WinRate";
        }

        #endregion
    }
}
