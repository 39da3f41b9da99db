using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import.Helpers;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Builds the players' statistics of hands: checks each player of a hand against the filters
    /// (PreparedFiltersRepository, prepared when the first hand comes) and counts the checks in his statistics, taken from the cache
    /// and kept until SaveProgress writes them to player_pdi, one row per player. Hands can be
    /// handled from several threads.
    /// </summary>
    public class BuildStatsHelper : IPsdForTournamentSummaryProvider
    {
        private readonly PsdCache _psdCache;
        private readonly System.Lazy<FiltersGraph> _filtersGraph = new System.Lazy<FiltersGraph>(() => Workflow.Get<PreparedFiltersRepository>().GetFiltersGraph());
        private readonly FilterCheckProxyProvider _groupsProxies = new FilterCheckProxyProvider();
        private readonly object _sync = new object();
        private readonly Dictionary<NicknameRoom, PlayerStatisticsData> _changed = new Dictionary<NicknameRoom, PlayerStatisticsData>();
        private readonly Dictionary<NicknameRoom, int> _newHands = new Dictionary<NicknameRoom, int>();

        public BuildStatsHelper(PsdCache psdCache)
        {
            _psdCache = psdCache;
        }

        /// <summary>
        /// Counts the hand in the statistics of each player dealt in. A hand of no game type option
        /// of the user is counted in no filter's stat.
        /// </summary>
        public void HandleHand(Hand hand, bool markPsdAsChangedByAutoImport)
        {
            hand.GameTypeOption = hand.GameTypeOption ?? FindGameTypeOption(hand);
            if (hand.IsTourney && hand.TournamentInfo != null)
                RecordTournament(hand);
            var handData = new BuildStatsHandData { Hand = hand, PlayerDatas = new List<PlayerCheckData>() };
            foreach (PlayerInHand player in hand.Players.Where(x => !x.IsSittingOut))
            {
                PlayerCheckData checkData = handData.GetOrCreate(player.Nickname, hand.Room);
                checkData.FilterDatas = new Dictionary<int, CheckFilterData>();
                checkData.AmountWon = player.AmountWonInHand;
                if (hand.GameTypeOption == null)
                    continue;

                _filtersGraph.Value.Check(hand, player, (filter, data) =>
                {
                    if (data.HitCaseOpp.Hit && !data.IsPreflopFilter && filter.GetPostflopGroupsIds().Count > 0)
                        data.HitedGroups = GetHitedGroups(filter, hand, player);
                    checkData.Add(filter.Id, data);
                });
            }

            var changed = new List<PsdChangedEventArgs>();
            // The report rows are made before the lock: an all-in's equity takes a while.
            List<ReportHandData> rows = handData.PlayerDatas.Select(x => CreateReportData(hand, hand.FindPlayer(x.Player.Nickname))).ToList();
            lock (_sync)
            {
                foreach (var (checkData, row) in handData.PlayerDatas.Zip(rows))
                {
                    PlayerStatisticsData psd = GetPsdForUpdate(checkData.Player);
                    if (markPsdAsChangedByAutoImport)
                    {
                        psd.IsChangedByAutoImport = true;
                        changed.Add(new PsdChangedEventArgs { Player = checkData.Player, GameType = hand.GameType, GameTypeOption = hand.GameTypeOption,
                            ChangedFiltersIds = checkData.FilterDatas.Keys.ToList(), Psd = psd, PlayerCheckData = checkData, Hand = hand });
                    }
                    PlayerStatisticsDataHelper.SaveCheckData(psd, checkData);
                    psd.GetReportData().Add(row);
                    if (hand.IsTourney)
                        psd.WinnningsSummary.TournamentsWinData.HandsCount++;
                    _newHands.TryGetValue(checkData.Player, out int count);
                    _newHands[checkData.Player] = count + 1;
                }
            }

            // The HUD's and popups' stat cells of these players hear of their new statistics.
            changed.ForEach(x => Workflow.EventAggregator?.GetEvent<PsdChanged>().Publish(x));
        }

        public PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId)
        {
            lock (_sync)
                return GetPsdForUpdate(new NicknameRoom { Nickname = nickname, Room = room });
        }

        /// <summary>
        /// Writes the statistics changed since the last save, each player's in one row in place of
        /// his rows before, and lets the cache read them anew.
        /// </summary>
        public void SaveProgress()
        {
            lock (_sync)
            {
                if (_changed.Count == 0)
                    return;

                using (NpgsqlConnection connection = ConnectionProvider.OpenConnection())
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    foreach (KeyValuePair<NicknameRoom, PlayerStatisticsData> pair in _changed)
                    {
                        var player = new[] { new NpgsqlParameter("nickname", pair.Key.Nickname), new NpgsqlParameter("room", (int)pair.Key.Room) };
                        _newHands.TryGetValue(pair.Key, out int newHands);
                        int hands = System.Convert.ToInt32(connection.ExecuteScalar("select coalesce(sum(hands_count), 0) from player_pdi where nickname = @nickname and room_id = @room", player), CultureInfo.InvariantCulture);
                        connection.ExecuteNonQuery("delete from player_pdi where nickname = @nickname and room_id = @room", Clone(player));
                        connection.ExecuteNonQuery("insert into player_pdi (nickname, room_id, pdi, hands_count) values (@nickname, @room, @pdi, @hands)",
                            Clone(player).Concat(new[]
                            {
                                new NpgsqlParameter("pdi", NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(pair.Value) },
                                new NpgsqlParameter("hands", hands + newHands),
                            }).ToArray());
                    }

                    transaction.Commit();
                }

                foreach (NicknameRoom player in _changed.Keys)
                    _psdCache?.Remove(player);
                _changed.Clear();
                _newHands.Clear();
            }
        }

        /// <summary>
        /// The most particular of the user's game type options whose game the hand is of: one that
        /// leaves every hand open only when no other fits, and a subtype before its parent; null
        /// when none is.
        /// </summary>
        public static GameTypeOption FindGameTypeOption(Hand hand)
        {
            List<GameTypeOption> options = ConfigGameTypes.I.GameTypes;
            GameType game = hand.GameType;
            return options.Where(x => x.GameType != null && Fits(x.GameType, game)).OrderBy(x => IsOpen(x.GameType)).ThenByDescending(x => Depth(options, x)).FirstOrDefault();
        }

        // Open to every hand: no game, limit, kind, Zoom or Cap set, and ranges that bound nothing.
        private static bool IsOpen(GameType option) => AnyGame(option) && AnyLimit(option) && AnyKind(option) && !option.IsZoom && !option.IsCap
            && Unbounded(option.PlayersInHandRange) && Unbounded(option.TableSizeRange) && Unbounded(option.BBAmountRange);

        private static bool Unbounded(ZenreVex.Common.Range range) => range == null || range.Left <= 0 && double.IsPositiveInfinity(range.Right);

        // Games, limits or kinds of which the option sets none stand for all of them.
        private static bool AnyGame(GameType option) => !option.IsHoldem && !option.IsOmaha;
        private static bool AnyLimit(GameType option) => !option.IsNoLimit && !option.IsPotLimit && !option.IsLimit && !option.IsNoLimitOrPotLimit;
        private static bool AnyKind(GameType option) => !option.IsCash && !option.IsTourney;

        private static bool Fits(GameType option, GameType game)
        {
            return (AnyGame(option) || (!game.IsHoldem || option.IsHoldem) && (!game.IsOmaha || option.IsOmaha))
                && (AnyLimit(option) || (!game.IsNoLimit || option.IsNoLimit || option.IsNoLimitOrPotLimit) && (!game.IsPotLimit || option.IsPotLimit || option.IsNoLimitOrPotLimit)
                    && (!game.IsLimit || option.IsLimit))
                && (AnyKind(option) || (!game.IsCash || option.IsCash) && (!game.IsTourney || option.IsTourney))
                && (!option.IsZoom || game.IsZoom) && (!option.IsCap || game.IsCap)
                && Contains(option.PlayersInHandRange, game.PlayersInHandRange.Left)
                && Contains(option.TableSizeRange, game.TableSizeRange.Left)
                && Contains(option.BBAmountRange, game.BBAmountRange.Left);
        }

        private static bool Contains(ZenreVex.Common.Range range, double value) => range == null || range.Contains(value);

        private static int Depth(List<GameTypeOption> options, GameTypeOption option)
        {
            int depth = 0;
            for (GameTypeOption parent = option; parent.ParentId != 0 && parent.ParentId != parent.Id && depth < options.Count; depth++)
            {
                parent = options.FirstOrDefault(x => x.Id == parent.ParentId);
                if (parent == null)
                    break;
            }

            return depth;
        }

        /// <summary>
        /// A tournament first met in its hands is known by what they tell: its buy-in with the
        /// rake, its table size and its game.
        /// </summary>
        private static void RecordTournament(Hand hand)
        {
            TournamentInfoRepository tournaments = Workflow.Get<TournamentInfoRepository>();
            if (tournaments == null || tournaments.Get(hand.TournamentInfo.TournamentId) != null)
                return;

            tournaments.AddOrUpdate(new TournamentInfo
            {
                Id = (int)hand.TournamentInfo.TournamentId,
                Room = hand.Room,
                BuyIn = hand.TournamentInfo.BuyIn,
                TableSize = hand.TableSize,
                IsOmaha = hand.IsOmaha,
                IsLimit = hand.IsLimit,
            });
        }

        private PlayerStatisticsData GetPsdForUpdate(NicknameRoom player)
        {
            if (!_changed.TryGetValue(player, out PlayerStatisticsData psd))
            {
                try
                {
                    psd = _psdCache?.GetPsd(player) ?? new PlayerStatisticsData { Player = player };
                }
                catch (System.InvalidOperationException e)
                {
                    throw new DataFatalException($"The statistics of {player} can't be read", e);
                }
                _changed[player] = psd;
            }

            return psd;
        }

        /// <summary>
        /// The short ids of the filter's hand groups whose own filters the player's hand hits.
        /// </summary>
        private List<int> GetHitedGroups(Filter filter, Hand hand, PlayerInHand player)
        {
            var groups = new List<int>();
            foreach (FilterGroup group in filter.GetPostflopGroupsIds().Select(x => x.GetEntity<FilterGroup>()).NotNull())
            {
                FilterGroupProxy proxy = new FilterGroupProxyConverter().Convert(group);
                if (proxy.FilterCheckProxy != null && proxy.FilterCheckProxy.Check(hand, player).HitCaseOpp.Hit)
                    groups.Add(proxy.ShortId);
            }

            return groups;
        }

        /// <summary>
        /// The player's row of the reports: the hand's game and his result in it, in cents for
        /// cash games and in chips for tournaments.
        /// </summary>
        private static ReportHandData CreateReportData(Hand hand, PlayerInHand player)
        {
            double unit = hand.IsTourney ? 1 : 100;
            var data = new ReportHandData
            {
                HandId = hand.IdInDatabase ?? 0,
                Date = hand.DatePlayed,
                Room = hand.Room,
                Currency = hand.Currency,
                IsTourney = hand.IsTourney,
                TournamentId = hand.TournamentInfo?.TournamentId ?? 0,
                IsLimit = hand.IsLimit,
                IsPotLimit = hand.IsPotLimit,
                IsCap = hand.IsCap,
                IsOmaha = hand.IsOmaha,
                IsZoom = hand.IsZoom,
                TableSize = hand.TableSize,
                InitialPlayersCount = hand.ActivePlayersCount,
                BBAmount = (int)System.Math.Round(hand.BBAmount * unit),
                InitialStackSize = System.Math.Round(player.InitialStacksize * unit),
                Position = player.Position,
                PositionOfFirstRaiser = hand.PositionOfFirstRaiser,
                HoleCardsCellNmb = player.PocketCards != null && !hand.IsOmaha ? (byte?)player.PocketCards.GetPreflopCellNmb() : null,
                AmountWon = (int)System.Math.Round(player.AmountWonInHand * unit),
                LastStreet = hand.LastStreet,
                WentToSd = player.WentToSd,
            };
            SetPlayAndTable(data, hand, player, unit);
            return data;
        }

        /// <summary>
        /// What the report's action, flop and fish conditions and its all-in EV read: the player's
        /// own actions on each street, what he faced at his first preflop decision, the street he
        /// went all in on, the players who saw the flop and whether he is the last of them to act
        /// there, the other players whose base stats make them fish (at least RegHelper.MinHands
        /// hands and a VPIP above RegHelper.MaxVpip), and, in an all-in comparison, his equity's
        /// share of the pot after rake less what he collected.
        /// </summary>
        private static void SetPlayAndTable(ReportHandData data, Hand hand, PlayerInHand player, double unit)
        {
            List<ActionInHand> actions = hand.GetAllActions().ToList();
            IEnumerable<ActionTypes> Own(Streets street) => actions.Where(x => x.Player == player && x.Street == street).Select(x => x.Type);
            data.PreflopActionRow = ActionRowsHelper.ToPreflopRow(Own(Streets.Preflop)) ?? PreflopActionRows.None;
            data.FlopActionRow = ActionRowsHelper.ToPostflopRow(Own(Streets.Flop)) ?? PostflopActionRows.None;
            data.TurnActionRow = ActionRowsHelper.ToPostflopRow(Own(Streets.Turn)) ?? PostflopActionRows.None;
            data.RiverActionRow = ActionRowsHelper.ToPostflopRow(Own(Streets.River)) ?? PostflopActionRows.None;
            data.PreflopActionFacing = PreflopActionFacingHelper.ActionStampToPreflopActionFacing(string.Concat(actions
                .TakeWhile(x => x.Street == Streets.Preflop && x.Player != player).Select(x => x.Type == ActionTypes.Check ? 'X' : x.Type.ToString()[0])));
            data.AllInStreet = actions.FirstOrDefault(x => x.Player == player && x.IsAllin)?.Street;

            List<PlayerInHand> onFlop = hand.LastStreet == Streets.Preflop ? new List<PlayerInHand>()
                : hand.Players.Where(x => !x.IsSittingOut && !actions.Any(a => a.Player == x && a.Street == Streets.Preflop && a.Type == ActionTypes.Fold)).ToList();
            data.PlayersCountOnFlop = PlayersCountOnFlopHelper.ToPlayersCountOnFlop(onFlop.Count);
            data.IsInPositionFlop = onFlop.Contains(player) && onFlop.All(x => x == player || player.Position.IsInPosition(x.Position, hand.ActivePlayersCount));
            data.IsOutOfPositionFlop = onFlop.Contains(player) && !data.IsInPositionFlop;

            var fish = hand.Players.Where(x => x != player && !x.IsSittingOut)
                .Select(x => (x.Position, Stats: Workflow.Get<PlayersBaseStatsRepository>().GetBaseStats(new NicknameRoom { Nickname = x.Nickname, Room = hand.Room })))
                .Where(x => x.Stats != null && x.Stats.Hands >= RegHelper.MinHands && x.Stats.Vpip > RegHelper.MaxVpip).ToList();
            data.FishCount = fish.Count;
            data.FishPositions = fish.Aggregate(Positions.None, (all, x) => all | x.Position);
            data.MaxFishVpip = fish.Select(x => x.Stats.Vpip).DefaultIfEmpty(0).Max();
            data.IsRegularTable = !hand.IsZoom && !hand.IsCap;

            if (player.WinAllInChance is double equity)
                data.AllInEvDiff = (int)System.Math.Round((equity / 100 * (hand.FinalPotSize - hand.Rake) - player.AmountCollected) * unit);
        }

        private static NpgsqlParameter[] Clone(NpgsqlParameter[] parameters)
        {
            return parameters.Select(x => x.Clone()).ToArray();
        }
    }
}
