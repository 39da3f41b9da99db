namespace ZenreVex.Model
{
    /// <summary>
    /// Stats a layout needs besides its own filters; RequiredStatsBuilder turns each into a query.
    /// </summary>
    public enum RequiredStats
    {
        FoldToStealBBvsBTN = 1,
        FoldToStealSBvsBTN = 2,
        CallToStealBBvsBTN = 3,
        CallToStealSBvsBTN = 4,
        RaiseToStealBBvsBTN = 5,
        RaiseToStealSBvsBTN = 6,
    }
}
