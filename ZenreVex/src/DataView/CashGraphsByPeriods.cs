using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MaterialGglDesign;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The cash win graph of a player, one tab per period: all time, this year, this month, this
    /// week. Each graph loads when its tab is first shown.
    /// </summary>
    public class CashGraphsByPeriods : MaterialTabControl
    {
        public CashGraphsByPeriods(PlayerReportData reportData)
        {
            List<ReportHandData> hands;
            lock (reportData.LockObject)
            {
                hands = reportData.CashDatas.ToList();
            }

            foreach (Tuple<string, ReportDateRange> period in Periods())
            {
                Items.Add(CreateTab(period.Item1, new WinGraphReportViewModel(hands.Where(h => period.Item2.Hits(h.Date)).ToList(), false)));
            }
        }

        /// <summary>
        /// The periods of the graphs' tabs, with their headers.
        /// </summary>
        public static IEnumerable<Tuple<string, ReportDateRange>> Periods()
        {
            yield return Tuple.Create("All time", new ReportDateRange());
            yield return Tuple.Create("This year", new ReportDateRange { AllTime = false, ThisYear = true });
            yield return Tuple.Create("This month", new ReportDateRange { AllTime = false, ThisMonth = true });
            yield return Tuple.Create("This week", new ReportDateRange { AllTime = false, ThisWeek = true });
        }

        public static TabItem CreateTab(string header, WinGraphReportViewModel graph)
        {
            return new TabItem { Header = header, Content = new WinGraphReportView { DataContext = graph } };
        }
    }
}
