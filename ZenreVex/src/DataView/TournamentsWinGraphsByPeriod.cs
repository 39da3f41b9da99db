using System;
using System.Collections.Generic;
using System.Linq;
using MaterialGglDesign;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The tournament win graph of a player, one tab per period as the cash graphs have. A
    /// tournament belongs to the period in which it started, so its hands are never split between
    /// periods; hands of a tournament without a summary go by their own date.
    /// </summary>
    public class TournamentsWinGraphsByPeriod : MaterialTabControl
    {
        public TournamentsWinGraphsByPeriod(PlayerTournamentSummaries tournamentSummaries, PlayerReportData reportData)
        {
            List<ReportHandData> hands;
            lock (reportData.LockObject)
            {
                hands = reportData.TourneysDatas.ToList();
            }

            foreach (Tuple<string, ReportDateRange> period in CashGraphsByPeriods.Periods())
            {
                List<ReportHandData> inPeriod = hands.Where(h => period.Item2.Hits(tournamentSummaries.GetSummary(h.TournamentId)?.DateStart ?? h.Date)).ToList();
                Items.Add(CashGraphsByPeriods.CreateTab(period.Item1, new WinGraphReportViewModel(inPeriod, true)));
            }
        }
    }
}
