using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Mediator;
using ZenreVex.Database;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Logging;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// Makes the data of a HUD for a hand: the user's game type for the hand's game, that game
    /// type's HUD profile, and the statistics of the players seated. Null when the hand's game has
    /// no game type or the game type no HUD profile, so there is nothing to draw.
    /// </summary>
    public static class HudDataHelper
    {
        /// <summary>For a hand at its start (or a finished hand, whose players sit on for the next one).</summary>
        public static HudData GetHudDataOnHandStart(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat,
            SessionAdvanced log, List<string> playersInTableStatsMode, GameTypeOption gameTypeOption = null,
            ReplayerViewModel replayerViewModel = null)
        {
            HudData hudData = GetHudData(hand, handSource, playerOnPrefferedSeat, log, playersInTableStatsMode, gameTypeOption,
                replayerViewModel);
            if (hudData != null)
                hudData.IsInitialHandState = true;
            return hudData;
        }

        /// <summary>For a hand after some action in it.</summary>
        public static HudData GetHudDataOnActionInHand(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat,
            SessionAdvanced log, List<string> playersInTableStatsMode, GameTypeOption gameTypeOption = null,
            ReplayerViewModel replayerViewModel = null)
        {
            HudData hudData = GetHudData(hand, handSource, playerOnPrefferedSeat, log, playersInTableStatsMode, gameTypeOption,
                replayerViewModel);
            if (hudData != null)
                hudData.IsInitialHandState = false;
            return hudData;
        }

        private static HudData GetHudData(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat, SessionAdvanced log,
            List<string> playersInTableStatsMode, GameTypeOption gameTypeOption, ReplayerViewModel replayerViewModel)
        {
            GameTypeOption gameType = gameTypeOption ?? Import.BuildStatsHelper.FindGameTypeOption(hand);
            if (gameType == null)
            {
                log.LogWarning($"No game type for hand #{hand.GameNumber}, no HUD");
                return null;
            }

            HudPopupProxy proxy = Workflow.Get<HudProfileProxyProvider>().GetProxy(GetHudProfileId(gameType));
            if (proxy?.SeatPage == null)
            {
                log.LogWarning($"No HUD profile for game type {gameType.Name}, no HUD");
                return null;
            }

            var hudData = new HudData
            {
                Hand = hand,
                HandSource = handSource,
                TableHwnd = hand.TableHwnd,
                PlayerOnPrefferedSeat = playerOnPrefferedSeat,
                PreferedSeat = ConfigRoomOptions.I.GetPreferedSeat(hand.Room, hand.TableSize),
                GameTypeOption = gameType,
                HudProfile = proxy.ProfileId.GetEntity<HudProfile>(),
                HudPopupProxy = proxy,
                PlayersInTableStatsMode = playersInTableStatsMode ?? new List<string>(),
                ReplayerViewModel = replayerViewModel,
            };

            TablesPsdCache psdCache = Workflow.Get<TablesPsdCache>();
            DeanonimManager deanonimManager = hand.IsAnonimousTable ? Workflow.Get<DeanonimManager>() : null;
            foreach (PlayerInHand player in hand.Players.Where(x => !x.IsSittingOut))
            {
                // On an anonymous table a seat's statistics are those of the real player known to
                // sit there.
                string nickname = deanonimManager?.GetNickname(hand.TableHwnd, player.SeatNmb) ?? player.Nickname;
                PlayerStatisticsData psd = psdCache.GetPsd(hand.TableHwnd, new NicknameRoom { Nickname = nickname, Room = hand.Room });
                if (psd != null)
                {
                    hudData.Psds[player.Nickname] = GetTablePsd(hand.TableHwnd, new NicknameRoom { Nickname = player.Nickname, Room = hand.Room },
                        hudData.PlayersInTableStatsMode.Contains(player.Nickname)) ?? psd;
                    PublishBadges(new NicknameRoom { Nickname = player.Nickname, Room = hand.Room }, psd, gameType);
                }
            }

            return hudData;
        }

        /// <summary>
        /// In table statistics mode, the player's statistics at this table only; null when the
        /// table has none for him or the mode is off, so his statistics of all tables are shown.
        /// </summary>
        public static PlayerStatisticsData GetTablePsd(IntPtr tableHwnd, NicknameRoom player, bool isTableStatsMode)
        {
            return isTableStatsMode ? Workflow.Get<TablesPsdCache>().GetTablePsd(tableHwnd, player) : null;
        }

        /// <summary>
        /// Gives or takes each badge whose expression, on the player's statistics of the game type
        /// as the HUD shows them, now holds or no longer holds.
        /// </summary>
        private static void PublishBadges(NicknameRoom player, PlayerStatisticsData psd, GameTypeOption gameType)
        {
            BadgesCache badgesCache = Workflow.Get<BadgesCache>();
            GameTypeStatData data = psd.GetGameTypeData(gameType.Id) ?? new GameTypeStatData();
            foreach (Badge badge in Workflow.Get<Repository<Badge>>().ListObjects.Where(x => x.StatisticalExpression != null))
            {
                bool isActive = ExpressionHelper.TryEvaluate(badge.StatisticalExpression, data) is bool holds && holds;
                if (isActive == badgesCache.IsActive(player, badge.Id, gameType.GameType))
                    continue;

                var args = new PlayersBadgeEventArgs { Player = player, BadgeId = badge.Id, GameTypeOption = gameType };
                if (isActive)
                    Workflow.EventAggregator.GetEvent<PlayersBadgeActivated>().Publish(args);
                else
                    Workflow.EventAggregator.GetEvent<PlayersBadgeDeactivated>().Publish(args);
            }
        }

        /// <summary>
        /// The game type's HUD profile, else the base profile that comes with the program.
        /// </summary>
        private static int GetHudProfileId(GameTypeOption gameType)
        {
            if (gameType.HudProfileId.IsValidEntityId<HudProfile>())
                return gameType.HudProfileId;
            return Workflow.Get<Repository<HudProfile>>()?.ListObjects.FirstOrDefault(x => x.IsBase)?.Id ?? 0;
        }
    }
}
