using System;
using Common;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.Poker;
using NoteTaker.Entities;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.NeuralNetworkParse;

namespace ZenreVex.ParseAndProcess.Entities
{
    [Obsolete]
    public class TournamentSummaryLightParseData
    {
        public long TournamentId { get; set; }
        public Rooms Room { get; set; }
        public DateTime? DateStarted { get; set; }
        public string SummaryText { get; set; }
    }



    /// <summary>
    /// Keeps the parsed result together with the raw summary text it came from.
    /// </summary>
    public class TournamentSummarySaveData
    {
        public TournamentSummaryParseData ParseData;
        public string SummaryText;
    }
}
