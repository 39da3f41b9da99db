using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public partial class BetSizingOptionViewModel
    {
        /// <summary>
        /// The actions that have an amount, and both stages of the hand, to choose from.
        /// </summary>
        public BetSizingOptionViewModel(BetSizingOption model) : base(model)
        {
            AvailableActionTypes = new List<ActionTypes> { ActionTypes.Bet, ActionTypes.Raise, ActionTypes.Call };
            AvailableHandStages = new List<HandStage> { HandStage.Preflop, HandStage.Postflop };
        }
    }
}
