/*
 * Groups report hands by game type, using the value ReportGameType.FromReportHandData builds from
 * each hand as its group key.
 */
using ZenreVex.DataModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Policy for grouping
    /// </summary>
    public class ResultsReportPolicy : IReportGroupPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroup(ReportHandData reportHandData)
        {
            return ReportGameType.FromReportHandData(reportHandData);
        }
    }
}
