using System;
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One cash session of a player: his hands, in date order, with no gap between neighbours
    /// longer than SessionsHelper.MaxInactiveIntervalInSession.
    /// </summary>
    public class CashSession
    {
        /// <summary>
        /// handDatas must hold at least one hand, in date order.
        /// </summary>
        public CashSession(List<ReportHandData> handDatas)
        {
            HandDatas = handDatas;
            DateStarts = handDatas[0].Date;
            DateEnds = handDatas[handDatas.Count - 1].Date;
            WinningsData = new WinningsData(handDatas);
        }

        public List<ReportHandData> HandDatas { get; }

        /// <summary>The date of the first hand.</summary>
        public DateTime DateStarts { get; }

        /// <summary>The date of the last hand.</summary>
        public DateTime DateEnds { get; }

        public WinningsData WinningsData { get; }

        /// <summary>
        /// A new list of the same hands, to be sorted or cut without touching the session's own.
        /// </summary>
        public List<ReportHandData> HandDatasCloned()
        {
            return new List<ReportHandData>(HandDatas);
        }
    }
}
