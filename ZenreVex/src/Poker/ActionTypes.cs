namespace ZenreVex.Poker
{
    /// <summary>
    /// None is the zero value: no action, or an action not of these kinds.
    /// </summary>
    public enum ActionTypes
    {
        None = 0,
        Fold,
        Check,
        Call,
        Bet,
        Raise
    }
}
