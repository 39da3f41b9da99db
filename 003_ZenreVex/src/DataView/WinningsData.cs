using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a player won over a set of hands: the hands' results summed, as a winnings report row
    /// sums them.
    /// </summary>
    public class WinningsData
    {
        public WinningsData(IEnumerable<ReportHandData> handDatas)
        {
            Winnings = handDatas.Aggregate(new WinGraphVector(), (v, h) => v + h);
        }

        public WinGraphVector Winnings { get; }
    }
}
