using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Common;
using Npgsql;
using ProtoBuf.Meta;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Import.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The two searches of a range report's build: the players that fit the report, and the stats
    /// of the report's own filters calculated from the stored hands.
    /// </summary>
    public static class RangeReportBuildHelper
    {
        private const int HandsPageSize = 1000;

        /// <summary>
        /// The players with statistics that fit the report, told to the observer one by one as
        /// they are looked through and found. The cheap conditions are checked first, the
        /// expression (which reads the player's statistics) last. A cancel ends the search.
        /// </summary>
        public static IEnumerable<NicknameRoom> FindPlayers(RangeReport report, CancellationToken cancellationToken, IRangeReportBuildObserver observer)
        {
            GameTypeOption gameType = ConfigGameTypes.I.FindGameType(report.GameTypeOptionId);
            // An alias deleted since the report was saved has no players left to find.
            HashSet<NicknameRoom> aliasPlayers = report.AliasId != 0
                ? (report.AliasId.GetEntity<PlayerAlias>()?.Players ?? new List<NicknameRoom>()).ToHashSet()
                : null;
            var markers = Workflow.Get<IColorMarkersProvider>();
            var baseStats = Workflow.Get<PlayersBaseStatsRepository>();
            bool checksBaseStats = report.BaseStatsRange != null && !report.BaseStatsRange.IsAll;
            bool checksExpression = !string.IsNullOrWhiteSpace(report.Expression?.Value);
            var psdProvider = new PsdFromDatabaseProvider { IgnoreReportData = true, PsdProtoModel = RuntimeTypeModel.Default };

            foreach (NicknameRoom player in GetPlayers())
            {
                if (cancellationToken.IsCancellationRequested)
                    yield break;

                observer?.OnFindingPlayerProcessed();

                if (report.Room != null && player.Room != report.Room.Value)
                    continue;
                if (aliasPlayers != null && !aliasPlayers.Contains(player))
                    continue;
                if (report.ColorMarkerId != Guid.Empty && markers.GetMarkerSetByUser(player)?.Id != report.ColorMarkerId)
                    continue;
                // Both kinds or neither take everybody.
                if (report.IsReg != report.IsFish && markers.GetMarker(player, gameType).IsReg != report.IsReg)
                    continue;
                if (checksBaseStats && !report.BaseStatsRange.Contains(baseStats.GetBaseStats(player)))
                    continue;
                if (checksExpression && !FitsExpression(report.Expression, psdProvider.GetPsd(player), gameType))
                    continue;

                observer?.OnPlayerFound();
                yield return player;
            }
        }

        /// <summary>
        /// The stats of the filters over the stored hands of the game type (and its subtypes), of
        /// all the players in them or only of the given ones, all counted together. The observer
        /// is told of every hand gone through and every opportunity found; a cancel stops after
        /// the current hand and returns what was counted.
        /// </summary>
        public static GameTypeStatData CalculateStats(List<Filter> filters, bool hitsAllPlayers, HashSet<NicknameRoom> players, IRangeReportBuildObserver observer, GameTypeOption gameType, CancellationToken cancellationToken)
        {
            observer?.OnCalculatingStatsStarted();

            var result = new GameTypeStatData();
            HashSet<int> gameTypeIds = WithSubtypes(gameType).Select(x => x.Id).ToHashSet();
            List<FilterCheckProxy> proxies = filters.Select(x => new FilterCheckProxy(x)).ToList();
            if (observer != null)
                observer.HandsToProcess = Convert.ToInt32("select count(*) from handhistory".ExecuteScalar(), CultureInfo.InvariantCulture);

            foreach (HandHistoryFromDb stored in GetHands())
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                Hand hand = Parse(stored);
                if (observer != null)
                    observer.HandsProcessed++;
                if (hand == null)
                    continue;

                hand.GameTypeOption = BuildStatsHelper.FindGameTypeOption(hand);
                if (hand.GameTypeOption == null || !gameTypeIds.Contains(hand.GameTypeOption.Id))
                    continue;

                foreach (PlayerInHand player in hand.Players.Where(x => !x.IsSittingOut))
                {
                    if (!hitsAllPlayers && (players == null || !players.Contains(new NicknameRoom { Nickname = player.Nickname, Room = hand.Room })))
                        continue;

                    foreach (FilterCheckProxy proxy in proxies)
                    {
                        CheckFilterData data = proxy.Check(hand, player);
                        if (!data.HitCaseOpp.Opp)
                            continue;

                        result.GetStatDataOrCreate(proxy.Filter.Id).Update(data, true, false);
                        observer?.OnStatCaseOppsFound(data.HitCaseOpp.Case ? 1 : 0, 1);
                    }
                }
            }

            observer?.OnCalculatingStatsCompleted();
            return result;
        }

        /// <summary>
        /// The player's stats of the game type and of all its subtypes together, as the popups
        /// show a game type; empty when he has none there.
        /// </summary>
        public static GameTypeStatData GetGameTypeData(PlayerStatisticsData psd, GameTypeOption gameType)
        {
            var result = new GameTypeStatData();
            foreach (GameTypeOption option in WithSubtypes(gameType))
            {
                GameTypeStatData data = psd.GetGameTypeData(option.Id);
                if (data != null)
                    result.CombineWith(data);
            }

            return result;
        }

        private static bool FitsExpression(StatisticalExpression expression, PlayerStatisticsData psd, GameTypeOption gameType)
        {
            GameTypeStatData data = psd != null ? GetGameTypeData(psd, gameType) : new GameTypeStatData();
            return ExpressionHelper.TryEvaluate(expression, data) is bool fits && fits;
        }

        /// <summary>
        /// The game type and every type under it, each once.
        /// </summary>
        private static List<GameTypeOption> WithSubtypes(GameTypeOption gameType)
        {
            var result = new List<GameTypeOption>();
            var queue = new Queue<GameTypeOption>();
            if (gameType != null)
                queue.Enqueue(gameType);

            while (queue.Count > 0)
            {
                GameTypeOption option = queue.Dequeue();
                if (result.Any(x => x.Id == option.Id))
                    continue;

                result.Add(option);
                foreach (GameTypeOption subtype in ConfigGameTypes.I.GetSubtypes(option))
                    queue.Enqueue(subtype);
            }

            return result;
        }

        private static List<NicknameRoom> GetPlayers()
        {
            return "select nickname, room_id from player_pdi group by nickname, room_id order by nickname, room_id".ExecuteQuery(dr =>
                new NicknameRoom { Nickname = dr.GetString(0), Room = (Rooms)dr.GetInt32(1) });
        }

        /// <summary>
        /// The stored hands in the order they were stored, read in pages as they are enumerated.
        /// </summary>
        private static IEnumerable<HandHistoryFromDb> GetHands()
        {
            int lastId = 0;
            while (true)
            {
                List<HandHistoryFromDb> page = "select hh_id, hh, room_id from handhistory where hh_id > @after order by hh_id limit @limit".ExecuteQuery(
                    dr => new HandHistoryFromDb { HhDatabaseId = dr.GetInt32(0), Hh = dr.GetString(1), Room = (Rooms)dr.GetInt16(2) },
                    new NpgsqlParameter("after", lastId), new NpgsqlParameter("limit", HandsPageSize));
                if (page.Count == 0)
                    yield break;

                foreach (HandHistoryFromDb hand in page)
                    yield return hand;
                lastId = page[page.Count - 1].HhDatabaseId;
            }
        }

        /// <summary>
        /// The stored hand as a built hand; a hand that can't be read is logged and left out.
        /// </summary>
        private static Hand Parse(HandHistoryFromDb stored)
        {
            try
            {
                Hand hand = Hand.FromHandHistory(stored.Hh, null, null, stored.Room, false);
                if (hand != null)
                    hand.IdInDatabase = stored.HhDatabaseId;
                return hand;
            }
            catch (Exception e) when (e is HandParsingException || e is HandProcessingException)
            {
                LogSessions.RangeResearch.LogExceptionUnique("in RangeReportBuildHelper.CalculateStats", e);
                return null;
            }
        }
    }
}
