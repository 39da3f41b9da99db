using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands by the player's starting stack in big blinds: the key is the stack's range
    /// (as StacksizeReportSorter and StacksizeReportRowTitleConverter take it), the last one open.
    /// </summary>
    public class StacksizeReportPolicy : IReportGroupPolicy
    {
        private static readonly Range[] Ranges =
        {
            new Range(0, 10), new Range(10, 20), new Range(20, 40), new Range(40, 60), new Range(60, 100), new Range(100, double.PositiveInfinity)
        };

        /// <summary>
        /// A stack on a bound goes to the upper range, e.g. 20 bb to "20-40 bb".
        /// </summary>
        public object GetGroup(ReportHandData reportHandData)
        {
            double stackInBb = reportHandData.InitialStackSize / reportHandData.BBAmount;
            return Ranges.Last(r => r.Left <= stackInBb);
        }
    }
}
