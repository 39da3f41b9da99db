namespace ZenreVex.Hud
{
    /// <summary>
    /// Kinds of table events in a side program's messages.
    /// </summary>
    public enum DynamicMessageTypes
    {
        /// <summary>A player acted.</summary>
        Action,

        /// <summary>Board cards were dealt.</summary>
        Deal
    }
}
