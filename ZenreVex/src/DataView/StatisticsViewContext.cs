namespace ZenreVex.DataView
{
    /// <summary>
    /// Where a statistics view is shown (HUD, popups, replayer, reports) and under which
    /// restrictions; the views read it to choose what and how they show.
    /// </summary>
    public partial class StatisticsViewContext
    {
        /// <summary>The view is part of the HUD over a table, not of a popup.</summary>
        public bool IsHud { get; set; }
    }
}
