namespace ZenreVex.Hud
{
    /// <summary>
    /// Side programs beside a poker client whose window messages carry the live state of a table.
    /// </summary>
    public enum SideSoftware
    {
        StarsHelper,
        SessionLord,
        StarsCaption,
        TableOptimizer,
        PacificCaption,
        PacificCaption2,
        IPokerTools,
        PartyCaption,
        WPNTools,
        MPNTools
    }
}
