using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public interface IPlayerStatisticsDataProvider
    {
        /// <summary>
        /// The player's statistics, or null when none are stored.
        /// </summary>
        PlayerStatisticsData GetPsd(NicknameRoom player);
    }
}
