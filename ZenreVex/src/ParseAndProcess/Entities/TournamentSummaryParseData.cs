/*
 * Plain containers for tournament summary data: a light record marked obsolete, and a save record
 * that pairs the parsed summary with its raw text.
 */
using System;
using Common;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.Poker;
using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess.Entities
{
    [Obsolete]
    public class TournamentSummaryLightParseData
    {
        public long TournamentId { get; set; }
        public Rooms Room { get; set; }
        /// <summary>
        /// Nullable, so a record can be kept with no start date.
        /// </summary>
        public DateTime? DateStarted { get; set; }
        public string SummaryText { get; set; }
    }



    public partial class TournamentSummarySaveData
    {
        public TournamentSummaryParseData ParseData;
        public string SummaryText;
    }
}
