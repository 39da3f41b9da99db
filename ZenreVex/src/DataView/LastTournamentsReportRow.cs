/*
 * Holds one tournament's report values and selects, from a player's hand data, the hands belonging
 * to that tournament.
 */
using System;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class LastTournamentsReportRow
    {
        public TournamentInfo TournamentInfo { get; set; }
        public PlayerTournamentSummary Summary { get; set; }
        public TournamentType Type { get; set; }
        public double NetWon { get; set; }

        public IEnumerable<ReportHandData> GetReportHandDatas(IEnumerable<ReportHandData> playerReportData)
        {
            // Deferred filter: TournamentInfo is read only when the result is enumerated, so it
            // must be set by then.
            return playerReportData.Where(a => a.TournamentId == TournamentInfo.Id);
        }
    }
}
