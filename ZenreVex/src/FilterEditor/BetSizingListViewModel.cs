using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// The bet sizing conditions of a filter; adding and removing one is an undo step of the bet
    /// sizing tab. An empty list is no condition.
    /// </summary>
    public class BetSizingListViewModel : ListViewModel<BetSizingOption, BetSizingOptionViewModel>
    {
        public BetSizingListViewModel(List<BetSizingOption> betSizingOptions, UndoRedoManager undoRedoManager)
            : base(betSizingOptions ?? new List<BetSizingOption>(), undoRedoManager)
        {
        }

        /// <summary>
        /// A new condition: a postflop bet of any size, measured to the pot.
        /// </summary>
        public override BetSizingOption CreateNewItemModel()
        {
            return new BetSizingOption
            {
                ActionType = ActionTypes.Bet,
                HandStage = HandStage.Postflop,
                AmountRange = Range.ZeroToInf,
                StacksizeToXRange = Range.ZeroToInf,
                ToPot = true
            };
        }
    }
}
