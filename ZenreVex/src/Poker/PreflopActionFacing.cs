namespace ZenreVex.Poker
{
    /// <summary>
    /// What a player faced preflop when it was his turn, read from the actions before him (see
    /// PreflopActionFacingHelper).
    /// </summary>
    public enum PreflopActionFacing
    {
        Unopened,
        BlindPostersOutOfQueue,
        OneLimper,
        TwoOrMoreLimpers,
        OneRaise,
        RaiseAndOneCall,
        RaiseAndTwoOrMoreCalls,
        TwoRaises,
        Other
    }
}
