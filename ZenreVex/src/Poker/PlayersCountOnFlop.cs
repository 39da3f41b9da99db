namespace ZenreVex.Poker
{
    /// <summary>
    /// How many players saw the flop: None when the hand ended preflop; a lone player counts as
    /// Two (see PlayersCountOnFlopHelper).
    /// </summary>
    public enum PlayersCountOnFlop
    {
        None,
        Two,
        Three,
        FourOrMore
    }
}
