using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Import.Helpers
{
    /// <summary>
    /// The statistics of a player that a tournament summary is to be counted in.
    /// </summary>
    public interface IPsdForTournamentSummaryProvider
    {
        PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId);
    }
}
