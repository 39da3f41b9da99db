using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a winnings report: the group key the hands were grouped by (see
    /// IReportGroupPolicy) and the results of those hands summed.
    /// </summary>
    public class WinningsReportRow
    {
        public object Title { get; set; }

        public WinGraphVector Winnings { get; set; }
    }
}
