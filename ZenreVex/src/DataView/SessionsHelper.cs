using System;
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Rules of cash sessions: hands closer to each other than the inactive interval belong to
    /// one session.
    /// </summary>
    public static class SessionsHelper
    {
        public static readonly TimeSpan MaxInactiveIntervalInSession = TimeSpan.FromMinutes(30);

        /// <summary>
        /// Splits hands given in date order into sessions: a gap longer than the inactive interval
        /// (as the report filter's session length counts it) starts a new one.
        /// </summary>
        public static List<CashSession> GetCashSessions(IEnumerable<ReportHandData> handDatas)
        {
            var sessionsHands = new List<List<ReportHandData>>();
            List<ReportHandData> current = null;
            foreach (ReportHandData data in handDatas)
            {
                if (current == null || data.Date - current[current.Count - 1].Date > MaxInactiveIntervalInSession)
                {
                    current = new List<ReportHandData>();
                    sessionsHands.Add(current);
                }

                current.Add(data);
            }

            return sessionsHands.ConvertAll(hands => new CashSession(hands));
        }
    }
}
