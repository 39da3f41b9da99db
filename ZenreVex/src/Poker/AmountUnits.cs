namespace ZenreVex.DataView
{
    /// <summary>
    /// Units that amounts are shown in: a currency, chips as they are, or big blinds.
    /// </summary>
    public enum AmountUnits
    {
        USD,
        EUR,
        GBP,
        Chip,
        BigBlind
    }
}
