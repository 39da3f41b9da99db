using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's tournament summaries, one per tournament.
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummaries
    {
        [ProtoMember(1)]
        public Dictionary<long, PlayerTournamentSummary> Summaries = new Dictionary<long, PlayerTournamentSummary>();

        /// <summary>
        /// Null when the tournament has no summary.
        /// </summary>
        public PlayerTournamentSummary GetSummary(long tournamentId)
        {
            return Summaries.TryGetValue(tournamentId, out var summary) ? summary : null;
        }

        /// <summary>
        /// Puts the player's result from a tournament summary in place of the one kept before,
        /// which is handed back (null if none) so its money can be taken out of the totals. The
        /// hands counted for the tournament are kept.
        /// </summary>
        public void OverwriteSummary(long tournamentId, PlayerTournamentSummaryParseData playerData, DateTime? startDate, out PlayerTournamentSummary oldSummary)
        {
            oldSummary = GetSummary(tournamentId);

            var summary = new PlayerTournamentSummary
            {
                TournamentId = tournamentId,
                DateStart = startDate ?? oldSummary?.DateStart ?? default(DateTime),
                Prize = playerData.Prize,
                RebuysCount = Math.Max(0, playerData.EntriesCount - 1),
                HandsCount = oldSummary?.HandsCount ?? 0
            };

            Summaries[tournamentId] = summary;
        }

        /// <summary>
        /// Summaries of tournaments this one lacks are added; for a tournament both have, the other
        /// one's summary is taken.
        /// </summary>
        public PlayerTournamentSummaries AddData(PlayerTournamentSummaries summaries)
        {
            foreach (var pair in summaries.Summaries)
            {
                Summaries[pair.Key] = pair.Value;
            }

            return this;
        }
    }
}
