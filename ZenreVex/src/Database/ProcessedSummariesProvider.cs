using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tournaments whose summaries are in tournament_summaries, read on first use and then kept
    /// in memory; Add keeps them up to date as summaries are stored.
    /// </summary>
    public class ProcessedSummariesProvider
    {
        private HashSet<(Rooms Room, long TournamentId)> _summaries;
        private readonly object _sync = new object();

        public bool IsProcessed(long tournamentId, Rooms room)
        {
            lock (_sync)
                return GetOrLoad().Contains((room, tournamentId));
        }

        public void Add(long tournamentId, Rooms room)
        {
            lock (_sync)
                GetOrLoad().Add((room, tournamentId));
        }

        private HashSet<(Rooms Room, long TournamentId)> GetOrLoad()
        {
            return _summaries ?? (_summaries = new HashSet<(Rooms Room, long TournamentId)>(
                "select room_id, tournament_id from tournament_summaries where tournament_id is not null".ExecuteQuery(
                    dr => ((Rooms)dr.GetInt16(0), dr.GetInt64(1)))));
        }
    }
}
