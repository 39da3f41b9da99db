namespace ZenreVex.Poker
{
    /// <summary>
    /// Money of a hand or a tournament. USD is the zero value, so an unset currency reads as
    /// dollars. Points are a room's reward points; TOURNAMENT marks tournament chips.
    /// </summary>
    public enum Currencies
    {
        USD = 0,
        EUR,
        GBP,
        Points,
        TOURNAMENT
    }
}
