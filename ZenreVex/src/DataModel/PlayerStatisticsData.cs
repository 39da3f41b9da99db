using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Everything kept about one player: his stats by game type, the same for the hands he played
    /// as hero, his report rows, tournament summaries and winnings. Stored in chunks that AddData merges back into one.
    /// </summary>
    [ProtoContract]
    public class PlayerStatisticsData
    {
        [ProtoMember(1)]
        public NicknameRoom Player;

        [ProtoMember(2)]
        public Dictionary<int, GameTypeStatData> GameTypesData;

        [ProtoMember(3)]
        public Dictionary<int, GameTypeStatData> HerosGameTypesData;

        [ProtoMember(4)]
        public PlayerReportData ReportData;

        [ProtoMember(5)]
        public PlayerTournamentSummaries TournamentSummaries = new PlayerTournamentSummaries();

        [ProtoMember(6)]
        public WinningsSummary WinnningsSummary = new WinningsSummary();

        /// <summary>
        /// Set when auto import changed the data since it was read; not stored.
        /// </summary>
        public bool IsChangedByAutoImport;

        public GameTypeStatData GetGameTypeData(int gameTypeOptionId)
        {
            return GetGameTypeData(GameTypesData, gameTypeOptionId);
        }

        public GameTypeStatData GetHerosGameTypeData(int gameTypeOptionId)
        {
            return GetGameTypeData(HerosGameTypesData, gameTypeOptionId);
        }

        public FilterStatData GetFilterStatDataOrCreate(int filterId, int gameTypeOptionId)
        {
            if (GameTypesData == null)
            {
                GameTypesData = new Dictionary<int, GameTypeStatData>();
            }

            return GetFilterStatDataOrCreate(GameTypesData, filterId, gameTypeOptionId);
        }

        /// <summary>
        /// Counts the check in the filter's stat and, for a hand the player played as hero, in his
        /// hero stat of the same filter and game type as well.
        /// </summary>
        public void UpdateFilterStat(FilterStatData fsd, CheckFilterData data, bool allowDuplicatesInDiagram)
        {
            fsd.StatData.Update(data, true, allowDuplicatesInDiagram);

            if (data.PlayerInHand != null && data.PlayerInHand.IsHero)
            {
                if (HerosGameTypesData == null)
                {
                    HerosGameTypesData = new Dictionary<int, GameTypeStatData>();
                }

                GetFilterStatDataOrCreate(HerosGameTypesData, fsd.FilterId, fsd.GameTypeOptionId).StatData.Update(data, true, allowDuplicatesInDiagram);
            }
        }

        /// <summary>
        /// Merges another chunk of the same player's data into this one. Report rows are merged
        /// only with addReportData, since readers of many chunks may collect them separately.
        /// </summary>
        public PlayerStatisticsData AddData(PlayerStatisticsData psd, bool addReportData)
        {
            GameTypesData = AddGameTypesData(GameTypesData, psd.GameTypesData);
            HerosGameTypesData = AddGameTypesData(HerosGameTypesData, psd.HerosGameTypesData);

            if (psd.TournamentSummaries != null)
            {
                TournamentSummaries.AddData(psd.TournamentSummaries);
            }

            if (psd.WinnningsSummary != null)
            {
                WinnningsSummary.AddData(psd.WinnningsSummary);
            }

            if (addReportData && psd.ReportData != null)
            {
                GetReportData().Add(psd.ReportData);
            }

            return this;
        }

        public PlayerStatisticsData AddReportData(List<ReportHandData> cashReportData, List<ReportHandData> tourneysReportData)
        {
            GetReportData().AddCashData(cashReportData).AddTourneyData(tourneysReportData);
            return this;
        }

        public PlayerReportData GetReportData()
        {
            if (ReportData == null)
            {
                ReportData = new PlayerReportData();
            }

            CompleteReportData();
            return ReportData;
        }

        /// <summary>
        /// Empty sets are not written and the lock object is never stored, so both are restored
        /// after reading.
        /// </summary>
        [ProtoAfterDeserialization]
        private void CompleteReportData()
        {
            if (ReportData == null)
            {
                return;
            }

            if (ReportData.LockObject == null)
            {
                ReportData.LockObject = new object();
            }

            if (ReportData.CashDatas == null)
            {
                ReportData.CashDatas = new SortedSet<ReportHandData>();
            }

            if (ReportData.TourneysDatas == null)
            {
                ReportData.TourneysDatas = new SortedSet<ReportHandData>();
            }
        }

        private static GameTypeStatData GetGameTypeData(Dictionary<int, GameTypeStatData> gameTypesData, int gameTypeOptionId)
        {
            if (gameTypesData == null)
            {
                return null;
            }

            return gameTypesData.TryGetValue(gameTypeOptionId, out var gameTypeStatData) ? gameTypeStatData : null;
        }

        private static FilterStatData GetFilterStatDataOrCreate(Dictionary<int, GameTypeStatData> gameTypesData, int filterId, int gameTypeOptionId)
        {
            if (!gameTypesData.TryGetValue(gameTypeOptionId, out var gameTypeStatData))
            {
                gameTypeStatData = new GameTypeStatData();
                gameTypesData.Add(gameTypeOptionId, gameTypeStatData);
            }

            return new FilterStatData
            {
                FilterId = filterId,
                GameTypeOptionId = gameTypeOptionId,
                StatData = gameTypeStatData.GetStatDataOrCreate(filterId)
            };
        }

        private static Dictionary<int, GameTypeStatData> AddGameTypesData(Dictionary<int, GameTypeStatData> gameTypesData, Dictionary<int, GameTypeStatData> otherGameTypesData)
        {
            if (otherGameTypesData == null)
            {
                return gameTypesData;
            }

            if (gameTypesData == null)
            {
                gameTypesData = new Dictionary<int, GameTypeStatData>();
            }

            foreach (var pair in otherGameTypesData)
            {
                if (!gameTypesData.TryGetValue(pair.Key, out var gameTypeStatData))
                {
                    gameTypeStatData = new GameTypeStatData();
                    gameTypesData.Add(pair.Key, gameTypeStatData);
                }

                gameTypeStatData.CombineWith(pair.Value);
            }

            return gameTypesData;
        }
    }
}
