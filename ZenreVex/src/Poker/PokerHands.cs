namespace ZenreVex.Poker
{
    /// <summary>
    /// Hand categories from the weakest up, so a greater value is a stronger category.
    /// </summary>
    public enum PokerHands
    {
        HighCard,
        Pair,
        TwoPairs,
        ThreeOfAKind,
        Straight,
        Flush,
        FullHouse,
        Quads,
        StraightFlush
    }
}
