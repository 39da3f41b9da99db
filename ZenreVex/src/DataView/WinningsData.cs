using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a player won over a set of hands: the hands' results summed, shown as a winnings report
    /// row shows them.
    /// </summary>
    public class WinningsData : WinningsReportRow
    {
        public WinningsData(IEnumerable<ReportHandData> handDatas)
        {
            Winnings = handDatas.Aggregate(new WinGraphVector(), (v, h) => v + h);
        }
    }
}
