using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Grouping of report hands: the returned key is the report row the hand is counted in.
    /// </summary>
    public interface IReportGroupPolicy
    {
        object GetGroup(ReportHandData reportHandData);
    }
}
