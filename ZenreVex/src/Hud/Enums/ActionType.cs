using ZenreVex.Poker;

namespace ZenreVex.Enums
{
    /// <summary>
    /// Kinds of actions as the HUD's hand list counts them.
    /// </summary>
    public static class ActionType
    {
        /// <summary>
        /// An action that only decides to give the hand up and puts no chips in: a fold. A hand
        /// of folds around a single raise is not worth a look.
        /// </summary>
        public const ActionTypes Decision = ActionTypes.Fold;
    }
}
