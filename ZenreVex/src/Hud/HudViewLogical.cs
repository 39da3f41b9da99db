using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Entities;
using ZenreVex.Hud.Controls;
using ZenreVex.Hud.Entities;
using ZenreVex.Hud.Остальное;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The logical tree of one table's HUD: at every seat the panels of the HUD profile's page with
    /// the seated player's statistics, the HUD's menu, and the last showdown's board and cards. The
    /// root is a grid of the HUD's prescaled area; every panel stands at its seat's origin, moved by
    /// its place in the profile and by the user's offset.
    /// </summary>
    public class HudViewLogical : FrameworkElementLogical
    {
        /// <summary>Elements that are not panels of the profile are told apart by these.</summary>
        public static readonly Guid MenuGuid = new Guid("5B1B7C7E-3F0B-4E34-9D0A-6E2F1B0C4A11");
        public static readonly Guid ShowdownBoardGuid = new Guid("0E5D9F44-8C1A-4C0B-A7B3-2D4F6A8C9E12");
        public static readonly Guid ShowdownSeatGuid = new Guid("7C3A2B19-5E6D-4F80-B1C2-3D4E5F607113");

        private readonly TableHudManager _tableHudManager;
        private HudData _hudData;
        private HudTableArea _hudTableArea;
        private readonly List<StatPageItemViewLogical> _seatItems = new List<StatPageItemViewLogical>();
        private readonly List<ShowdownHudSeatViewLogical> _showdownSeats = new List<ShowdownHudSeatViewLogical>();
        private ShowdownHudBoardViewLogical _showdownBoard;
        private HudMenuLogical _menu;
        private static readonly ConditionalWeakTable<TableHudManager, HudViewLogical> Shown = new ConditionalWeakTable<TableHudManager, HudViewLogical>();
        private readonly PlayerStacksizeDataChangedEventAggregator _stacksizeChanged = new PlayerStacksizeDataChangedEventAggregator();

        static HudViewLogical()
        {
            // Every drag of a HUD element is kept as the user's offset of that element.
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Subscribe(x => HudUserDeltas.OnMoved(x.HudMenuLogical.HudDeltaParams, x.Delta));
            Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(x => HudUserDeltas.OnMoved(x.ViewLogical.HudDeltaParams, x.Delta));
            Workflow.EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(x => HudUserDeltas.OnMoved(x.ViewLogical.HudDeltaParams, x.Delta));
            Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(x => HudUserDeltas.OnMoved(x.StatPageItemViewLogical.HudDeltaParams, x.Delta));
        }

        public HudViewLogical(HudData hudData, HudTableArea hudTableArea, TableHudManager tableHudManager)
        {
            _hudData = hudData;
            _hudTableArea = hudTableArea;
            _tableHudManager = tableHudManager;
            Children = new List<FrameworkElementLogical>();
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            BuildChildren();
            if (hudData.ShowdownHudInfo != null)
                HandleShowdownHudInfoChanged(hudData.ShowdownHudInfo);

            // This HUD takes the place of the table's HUD of the previous hand.
            if (tableHudManager != null)
            {
                if (Shown.TryGetValue(tableHudManager, out HudViewLogical previous))
                    previous.Detach();
                Shown.AddOrUpdate(tableHudManager, this);
            }
        }

        /// <summary>
        /// A replaced HUD leaves the events: its panels stop following the moves and badges, and its
        /// cells, marked as removed, drop their statistics subscriptions.
        /// </summary>
        private void Detach() => Detach(this);

        private static void Detach(FrameworkElementLogical root)
        {
            foreach (FrameworkElementLogical element in new[] { root }.Concat(root.GetAllChildren()))
            {
                element.IsRemovedFromVisualTree = true;
                (element as StatPageItemViewLogical)?.StopFollowingMoves();
                (element as HudMenuLogical)?.StopFollowingMoves();
                (element as ShowdownHudSeatViewLogical)?.StopFollowingMoves();
                (element as ShowdownHudBoardViewLogical)?.StopFollowingMoves();
                (element as BadgeCellContentViewLogical)?.StopFollowingBadge();
            }
        }

        /// <summary>
        /// The HUD of a closed table leaves the events.
        /// </summary>
        public static void OnTableClosed(TableHudManager tableHudManager)
        {
            if (Shown.TryGetValue(tableHudManager, out HudViewLogical shown))
                shown.Detach();
            Shown.Remove(tableHudManager);
        }

        private Hand Hand => _hudData.Hand;
        private bool IsReplayer => _hudData.HandSource == HandSources.Replayer;

        public override FrameworkElement GetRootView()
        {
            return SetProperties(new Grid());
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((Grid)rootView).Children.Add(child);
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((Grid)rootView).Children.Remove(child);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            return ((Grid)rootView).Children.OfType<FrameworkElement>();
        }

        /// <summary>A new state of the same hand: every panel takes the players' state in it.</summary>
        public void Update(HudData hudData)
        {
            _hudData = hudData;
            foreach (StatPageItemViewLogical item in _seatItems)
            {
                PlayerInHand player = Hand.FindPlayer(item.Player.Nickname);
                if (player == null)
                    continue;
                bool wasFolded = item.Data?.PlayerInHand?.IsFolded == true;
                item.Data = CreateData(player, item.Data?.Psd);
                if (!hudData.IsInitialHandState)
                    FollowHand(item, player, wasFolded);
                item.RequiresUpdate = true;
            }
            // Each player's stack size views hear his new stack once, whatever number of panels he has.
            foreach (PlayerInHand player in Hand.Players)
                _stacksizeChanged.OnStacksizeDataChanged(player, Hand.Room);
            RequiresUpdate = true;
        }

        public void HandleShowdownHudInfoChanged(ShowdownHudInfo info)
        {
            if (!ConfigHudGeneral.I.ShowLastShowdown || info == null)
                return;

            _showdownBoard?.OnBoardChanged(info.Board);
            foreach (ShowdownSeatHudInfo seatInfo in info.SeatInfos)
                foreach (ShowdownHudSeatViewLogical seat in _showdownSeats)
                    seat.OnShowdownSeatHudInfoChanged(seatInfo);

            RequiresUpdate = _showdownBoard?.RequiresUpdate == true || _showdownSeats.Any(x => x.RequiresUpdate);
        }

        /// <summary>
        /// The player's panels show his statistics at this table only, or all of them again: each
        /// is replaced by a new one for the mode, whose view the next update of the tree draws in
        /// place of the old one's (a panel's view is drawn for its mode only when made).
        /// </summary>
        public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsModeActivated)
        {
            PlayerInHand player = Hand.FindPlayer(nickname);
            List<StatPageItemViewLogical> items = _seatItems.Where(x => x.Player.Nickname == nickname).ToList();
            if (player == null || items.Count == 0)
                return;

            var nicknameRoom = new NicknameRoom { Nickname = nickname, Room = Hand.Room };
            PlayerStatisticsData psd = HudDataHelper.GetTablePsd(_hudData.TableHwnd, nicknameRoom, isTableStatsModeActivated)
                ?? Workflow.Get<TablesPsdCache>().GetPsd(_hudData.TableHwnd, nicknameRoom);
            foreach (StatPageItemViewLogical item in items)
            {
                Detach(item);
                RemoveLogicalChild(item);
                _seatItems.Remove(item);
                AddSeatItem(player, psd, item.SeatNmbInHud, item.StatPageItem, item.HudDeltaParams.ElementGuid);
            }
            RequiresUpdate = true;
        }

        /// <summary>The table's new size: every element goes to its place for it.</summary>
        public void OnTableSizeChanged(HudTableArea hudTableArea)
        {
            _hudTableArea = hudTableArea;
            foreach (FrameworkElementLogical child in Children)
            {
                SetPlace(child);
                if (child.RootView != null)
                    child.RootView.Margin = child.Margin;
            }
        }

        private void BuildChildren()
        {
            Children.Clear();
            _seatItems.Clear();
            _showdownSeats.Clear();

            HudPopupProxy proxy = _hudData.HudPopupProxy;
            int tableSize = Hand.TableSize;
            PlayerInHand hero = Hand.HeroPlayerByConfig ?? Hand.HeroPlayer;
            bool isHeroFolded = Hand.IsDynamic && hero != null && hero.IsFolded;

            _menu = new HudMenuLogical(CreateContext(null))
            {
                GameType = _hudData.GameTypeOption,
                HudProfileId = proxy?.ProfileId ?? 0,
                ISwitchProfileDialogObserver = _tableHudManager,
                TableHwnd = _hudData.TableHwnd,
                IsReplayer = IsReplayer,
                HudDeltaParams = CreateDeltaParams(0, MenuGuid),
            };
            Place(_menu);

            if (ConfigHudGeneral.I.ShowLastShowdown)
            {
                _showdownBoard = new ShowdownHudBoardViewLogical(CreateContext(null), CreateDeltaParams(0, ShowdownBoardGuid));
                Place(_showdownBoard);
            }

            // With the hero folded the HUD may step aside until the next hand.
            if (isHeroFolded && ConfigHudGeneral.I.HideHudIfHeroFolded)
                return;

            foreach (PlayerInHand player in Hand.Players.Where(x => !x.IsSittingOut))
            {
                int hudSeat = HudSeatLayout.GetHudSeat(player.SeatNmb, tableSize, _hudData.PlayerOnPrefferedSeat?.SeatNmb, _hudData.PreferedSeat);

                if (proxy?.SeatPage != null && _hudData.Psds.TryGetValue(player.Nickname, out PlayerStatisticsData psd))
                {
                    for (int i = 0; i < proxy.SeatPage.StatPageItems.Count; i++)
                        AddSeatItem(player, psd, hudSeat, proxy.SeatPage.StatPageItems[i], GetItemGuid(proxy.ProfileId, i));
                }

                if (_showdownBoard != null && !player.IsHero)
                {
                    var showdownSeat = new ShowdownHudSeatViewLogical(player.SeatNmb, CreateContext(player), CreateDeltaParams(hudSeat, ShowdownSeatGuid));
                    Place(showdownSeat);
                    _showdownSeats.Add(showdownSeat);
                }
            }
        }

        /// <summary>A panel of the profile's seat page at the player's seat in the HUD.</summary>
        private void AddSeatItem(PlayerInHand player, PlayerStatisticsData psd, int hudSeat, StatPageItem statPageItem, Guid itemGuid)
        {
            var item = new StatPageItemViewLogical(CreateContext(player))
            {
                StatPageItem = statPageItem,
                Data = CreateData(player, psd),
                Player = new NicknameRoom { Nickname = player.Nickname, Room = Hand.Room },
                SeatNmbInHud = hudSeat,
                HudDeltaParams = CreateDeltaParams(hudSeat, itemGuid),
            };
            // In table statistics mode its hands counters count his hands at this table, as its popup does.
            item.Context.TablePsd = item.Context.IsTableStatsMode ? psd : null;
            // The panel shows its content (stats table, diagram, notes) as a popup's item does.
            FrameworkElementLogical content = StatPageItemContentLogical.Create(statPageItem.Content, item.Data, item.Context);
            if (content != null)
                item.AddLogicalChild(content);
            if (!_hudData.IsInitialHandState)
                FollowHand(item, player, false);
            Place(item);
            _seatItems.Add(item);
        }

        /// <summary>
        /// The panel's stat tables take the player's state in the hand: cells with dynamic display
        /// options show or hide by it; with HideHudIfFolded his cells leave when he has just folded,
        /// and come back when the replayer steps the fold back. A hand at its start (or a finished
        /// hand shown for the next one) is left as the tables decided at their start.
        /// </summary>
        private void FollowHand(StatPageItemViewLogical item, PlayerInHand player, bool wasFolded)
        {
            List<StatsTableViewLogical> tables = item.GetAllChildren().OfType<StatsTableViewLogical>().ToList();
            List<FrameworkElementLogical> cells = tables.SelectMany(x => x.Children).ToList();
            PlayerDynamicDisplayData data = PlayerDynamicDisplayDataBuilder.Build(Hand, player, tables
                .SelectMany(x => x.ShownCells.Keys.Concat(x.NotShownCells)).Where(x => x.DisplayOptions != null)
                .SelectMany(x => x.DisplayOptions.GetDisplayFiltersIds()).Distinct());
            foreach (StatsTableViewLogical table in tables)
            {
                if (wasFolded && !player.IsFolded)
                    table.OnPlayerFoldRollback(data);
                else
                    table.OnDynamicDisplayDataChanged(data);
                if (!wasFolded && player.IsFolded && ConfigHudGeneral.I.HideHudIfFolded)
                    table.OnPlayerFolded();
            }
            // The cells the tables took out leave the events as a replaced HUD's do (one shown
            // again is made anew).
            foreach (FrameworkElementLogical cell in cells.Except(tables.SelectMany(x => x.Children)))
                Detach(cell);
        }

        private void Place(FrameworkElementLogical element)
        {
            SetPlace(element);
            AddLogicalChild(element);
        }

        /// <summary>
        /// The element's place in the HUD's area: the origin (the menu's at the gaps, the board's
        /// on the table's middle, the others' at their seat), its bounds in the profile and the
        /// user's offset.
        /// </summary>
        private void SetPlace(FrameworkElementLogical element)
        {
            HudDeltaParams pars = (element as StatPageItemViewLogical)?.HudDeltaParams ?? (element as HudMenuLogical)?.HudDeltaParams
                ?? (element as ShowdownHudBoardViewLogical)?.HudDeltaParams ?? ((ShowdownHudSeatViewLogical)element).HudDeltaParams;
            Rect client = _hudTableArea.PrescaledClientArea;
            Rect area = _hudTableArea.PrescaledArea;
            Point origin = pars.ElementGuid == MenuGuid ? new Point(_hudTableArea.PrescaledGapX, _hudTableArea.PrescaledGapY)
                : pars.ElementGuid == ShowdownBoardGuid ? new Point(client.Left - area.Left + client.Width * 0.4, client.Top - area.Top + client.Height * 0.35)
                : HudSeatLayout.GetSeatOrigin(pars.SeatNmb, Hand.TableSize, client, area);
            Rect bounds = (element as StatPageItemViewLogical)?.StatPageItem.Bounds ?? Rect.Empty;
            Point position = HudSeatLayout.GetPanelPosition(origin, bounds, HudUserDeltas.GetDelta(pars), _hudTableArea.PrescaledClientAreaSize);
            element.AlignTopLeft();
            element.Margin = new Thickness(position.X, position.Y, 0, 0);
        }

        /// <summary>A panel of a profile is the same panel on every table: the profile's id and the panel's place in its page.</summary>
        private static Guid GetItemGuid(int profileId, int itemIndex)
        {
            return new Guid(profileId, (short)itemIndex, 0, new byte[8]);
        }

        private HudDeltaParams CreateDeltaParams(int hudSeat, Guid elementGuid)
        {
            return new HudDeltaParams
            {
                Room = Hand.Room,
                GameType = _hudData.GameTypeOption?.GameType,
                TableSize = Hand.TableSize,
                SeatNmb = hudSeat,
                ElementGuid = elementGuid,
                IsReplayer = IsReplayer,
                IsShownCards = _hudData.ShowdownHudInfo != null,
            };
        }

        private StatisticsViewContext CreateContext(PlayerInHand player)
        {
            var context = new StatisticsViewContext
            {
                IsHud = true,
                IsReplayer = IsReplayer,
                IsLive = _hudData.HandSource != HandSources.Replayer,
                IsAnonimousTable = Hand.IsAnonimousTable,
                IsHudOnHero = player != null && player.IsHero,
                TableHudManager = _tableHudManager,
                PlayerStacksizeDataChangedEventAggregator = _stacksizeChanged,
                NoteGroups = StatisticsPopupService.GetNoteGroups(StatisticsPopupService.GetBasePopupProfile()),
            };
            context.TableStatsMode(player != null && _hudData.PlayersInTableStatsMode.Contains(player.Nickname));
            return context;
        }

        private StatisticsViewData CreateData(PlayerInHand player, PlayerStatisticsData psd)
        {
            var nicknameRoom = new NicknameRoom { Nickname = player.Nickname, Room = Hand.Room };
            return new StatisticsViewData
            {
                Player = nicknameRoom,
                Psd = psd,
                GameTypeOption = _hudData.GameTypeOption,
                GameTypeStatData = _hudData.GameTypeOption == null ? null : psd?.GetGameTypeData(_hudData.GameTypeOption.Id),
                Hand = Hand,
                // The cells' display options are judged on the hand at the table and on the
                // player's sample and kind.
                CurrentHand = Hand,
                HandsCount = Workflow.Get<PlayersBaseStatsRepository>().GetBaseStats(nicknameRoom)?.Hands ?? 0,
                IsReg = Workflow.Get<IRegHelper>().IsReg(nicknameRoom),
                PlayerInHand = player,
            }.WithNotes(Workflow.Get<PlayerNotesProvider>().GetNotes(nicknameRoom));
        }
    }
}
