using System.Collections.Concurrent;
using ProtoBuf.Meta;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Players' statistics read from the database once and then served from memory, until they
    /// are removed because the database changed.
    /// </summary>
    public class PsdCache : IPlayerStatisticsDataProvider
    {
        private readonly ConcurrentDictionary<NicknameRoom, PlayerStatisticsData> _cache = new ConcurrentDictionary<NicknameRoom, PlayerStatisticsData>();
        private readonly PsdFromDatabaseProvider _databaseProvider = new PsdFromDatabaseProvider { PsdProtoModel = RuntimeTypeModel.Default };

        /// <summary>
        /// Whether the whole cache is to be dropped when a manual import stops, since it rewrites
        /// statistics of many players.
        /// </summary>
        public bool ClearOnManualImportStopped { get; set; }

        public PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            return _cache.GetOrAdd(player, _databaseProvider.GetPsd);
        }

        public void Remove(NicknameRoom player)
        {
            _cache.TryRemove(player, out _);
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
