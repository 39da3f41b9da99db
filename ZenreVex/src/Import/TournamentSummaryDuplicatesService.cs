/*
 * On each call, asks ProcessedSummariesProvider from Workflow whether this pair of tournament id
 * and room was stored before.
 */
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Tells tournament summaries stored before.
    /// </summary>
    public class TournamentSummaryDuplicatesService
    {
        public bool IsImported(long tournamentId, Rooms room)
        {
            return Workflow.Get<ProcessedSummariesProvider>().IsProcessed(tournamentId, room);
        }
    }
}
