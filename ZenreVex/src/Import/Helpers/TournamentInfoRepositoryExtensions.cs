using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Import.Helpers
{
    public static class TournamentInfoRepositoryExtensions
    {
        /// <summary>
        /// Completes what is known of the summary's tournament (from its hands, or nothing yet)
        /// with what the summary tells: its buy-in with the rake, its currency and its players.
        /// </summary>
        public static void ImportTournamentSummary(this TournamentInfoRepository repository, TournamentSummaryParseData summary, out TournamentInfo tournamentInfo)
        {
            tournamentInfo = repository.Get(summary.TournamentId) ?? new TournamentInfo { Id = (int)summary.TournamentId, Room = summary.Room };
            tournamentInfo.BuyIn = summary.BuyInWithRake;
            tournamentInfo.Currency = summary.Currency;
            if (summary.PlayerDatas.Count > tournamentInfo.TotalPlayers)
                tournamentInfo.TotalPlayers = summary.PlayerDatas.Count;
            repository.AddOrUpdate(tournamentInfo);
        }
    }
}
