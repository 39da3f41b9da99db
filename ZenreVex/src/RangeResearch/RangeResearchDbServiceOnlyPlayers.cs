using System;
using System.Collections.Generic;
using System.Threading;
using ProtoBuf.Meta;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A report's data from its players alone: the statistics built for each of them, read from
    /// the database (without their report rows) and added together for one game type.
    /// </summary>
    public class RangeResearchDbServiceOnlyPlayers
    {
        private readonly PsdFromDatabaseProvider _psdProvider = new PsdFromDatabaseProvider { IgnoreReportData = true, PsdProtoModel = RuntimeTypeModel.Default };

        /// <summary>
        /// Loads the players' data for a build; a cancel stops after the current player and
        /// returns what was loaded.
        /// </summary>
        public GameTypeStatData GetReportData(IEnumerable<NicknameRoom> foundPlayers, IRangeReportBuildObserver observer, int gameTypeOptionId, CancellationToken cancellationToken)
        {
            return GetReportData(foundPlayers, gameTypeOptionId, cancellationToken, () => observer?.OnPlayersDataLoaded());
        }

        /// <summary>
        /// Loads the players' data for a stored report opened in another game type.
        /// </summary>
        public GameTypeStatData GetReportData(IEnumerable<NicknameRoom> foundPlayers, IReportLoadingObserver observer, int gameTypeOptionId)
        {
            return GetReportData(foundPlayers, gameTypeOptionId, CancellationToken.None, () => observer?.OnPlayerDataLoaded());
        }

        private GameTypeStatData GetReportData(IEnumerable<NicknameRoom> players, int gameTypeOptionId, CancellationToken cancellationToken, Action onPlayerLoaded)
        {
            GameTypeOption gameType = ConfigGameTypes.I.FindGameType(gameTypeOptionId);
            var result = new GameTypeStatData();
            foreach (NicknameRoom player in players)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                PlayerStatisticsData psd = _psdProvider.GetPsd(player);
                if (psd != null)
                    result.CombineWith(RangeReportBuildHelper.GetGameTypeData(psd, gameType));
                onPlayerLoaded();
            }

            return result;
        }
    }
}
