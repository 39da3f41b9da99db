/*
 * Keeps one poker table's HUD in step with the hands seen at that table, whether they come as live
 * message sequences, auto-imported hands or replayer hands. HandleDynamicMsg turns a message into
 * a Hand through a HandFromMessageManager cached per side software; HandleDynamicHand and
 * OnHandAutoImported then build HudData and either create the view once through CreateHud or
 * refresh it through UpdateHudForNewHand and UpdateHudForHand. Both entry points take _lock and
 * share the last-processed message index, game numbers, the table's player cache and the list of
 * players in table-stats mode. View work runs through the dispatcher and is waited on, and the
 * update methods do nothing until CreateHud has succeeded. Profile and game-type switches rebuild
 * HudData from CurrentHudData and reload the view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common;
using Common.Hooks;
using Gurock.SmartInspect;
using ZenreVex.Database;
using ZenreVex.Entities;
using ZenreVex.Hud.Entities;
using ZenreVex.Hud.Остальное;
using ZenreVex.Poker;
using MaterialGglDesign;
using ZenreVex.ParseAndProcess;
using ZenreVex.Model;
using ZenreVex.Config;
using ZenreVex.Common;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud
{
	public partial class TableHudManager : ISwitchProfileDialogObserver, IDisposable
	{
		#region Fields and properties
		/// <summary>
		/// Descriptor of poker table window
		/// </summary>
		private IntPtr _tableHwnd;

        /// <summary>
        /// Handle of this table's window; GetTableClientArea measures it and the player cache is
        /// keyed by it.
        /// </summary>
        public IntPtr TableHwnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _tableHwnd;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _tableHwnd = value;
            }
        }

        /// <summary>
        /// Room of poker site
        /// </summary>
        private Rooms _room;

        /// <summary>
        /// Room decides which hero-name provider, table-title helper and title verifier each new
        /// HandFromMessageManager receives; managers already cached keep the ones they were built
        /// with.
        /// </summary>
        public Rooms Room
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _room;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _room = value;
            }
        }

        public FrameworkElement HudView;
		public Grid RootGrid;

		private readonly IRegHelper _regHelper;
		private readonly TableDynamicHandsFlow _dynamicHandsFlow;
		private readonly TablesPsdCache _tablesPsdCache;
		/// <summary>
		/// Set by CreateHud when it declines to build the HUD because the hand's stakes exceed the
		/// limit that applies.
		/// </summary>
		private bool _isOutOfStakes;

		private readonly object _lock = new object();
		/// <summary>
		/// Game number of the last dynamic hand that reached the HUD; -1 sends the first dynamic
		/// hand down the new-hand branch.
		/// </summary>
		private long _lastGameNumber = -1;
		/// <summary>
		/// IndexOnTable of the last accepted sequence; a smaller index is dropped, an equal one is
		/// accepted again.
		/// </summary>
		private int _lastProcessedMessageIndex = -1;
		private HudViewLogical _hudViewLogic;
		public HudData CurrentHudData { get; private set; }
		private TableHudViewManager _tableHudViewManager;
		private bool _isDisposed;
        /// <summary>Is HUD for replayer</summary>
        public bool IsReplayer = false;
		public bool IsHudCreated = false;
		
		private List<string> _playersInTableStatsMode;

        /// <summary>
        /// Filled lazily by GetHandFromMessageProvider, which locks on this dictionary itself
        /// rather than on _lock.
        /// </summary>
        private readonly Dictionary<SideSoftware, HandFromMessageManager> _handFromMessageManagers = new Dictionary<SideSoftware, HandFromMessageManager>();

		/// <summary>Log</summary>
		public SessionAdvanced Log;

		/// <summary>Game important for auto importer to check what hand is last</summary>
		private long? _lastAutoImportedGameNumber;
		#endregion

		#region Public methods

		/// <summary>
		/// Potencially time-consuming method that handles dynamic and imported hands. Must be called not in UI-thread.
		/// </summary>
		public void HandleDynamicMsg(DynamicMessagesSequence msg)
		{
			// Cheap check before parsing; HandleDynamicHand checks the flag again under the lock.
			if (_isDisposed) return;

			Log.EnterMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString}");
			Stopwatch stopwatch = Stopwatch.StartNew();

			Hand hand = null;
			try
			{
				// If Process throws after GetHand succeeded, hand is already assigned, so it still
				// goes to HandleDynamicHand; only a failure in GetHand reaches the error log
				// below.
				hand = GetHandFromMessageProvider(msg.SideSoftware).GetHand(msg);
				hand.Process(_regHelper);
			}
			catch (Exception e)
			{
				Log.LogException("Exception in THM.HandleDynamicMsg", e);
			}

			if (hand != null)
			{
				HandleDynamicHand(hand);
			}
			else
			{
				Log.LogError("hand in null in THM.HandleDynamicMsg");
			}

			stopwatch.Stop();
			Log.LeaveMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString} {stopwatch.ElapsedMilliseconds}ms");
		}

		/// <summary>
		/// Process dynamic hand appliyng logic update hud
		/// </summary>
		public void HandleDynamicHand(Hand hand)
		{
			try
			{
				lock (_lock)
				{
					Log.LogMessage($"Enter THM.HandleDynamicHand.lock for #{hand.DynamicMessage?.IndexOverall}");

					if (_isDisposed) return;

					if (hand.DynamicMessage == null)
						throw new ArgumentException("hand.DynamicMessage is null");

					// Example: after index 7 has been handled, a sequence with index 5 is skipped,
					// while another with index 7 passes.
					if (hand.DynamicMessage.IndexOnTable < _lastProcessedMessageIndex)
					{
						Log.LogWarning($"Skipping messagesSequence because older sequence has been already processed\r\n" +
									   $"msg.IndexOnTable={hand.DynamicMessage.IndexOnTable}\r\n_lastProcessedMessageIndex={_lastProcessedMessageIndex}\r\n" +
									   $"{hand.DynamicMessage}");
						return;
					}

					_lastProcessedMessageIndex = hand.DynamicMessage.IndexOnTable;

					//emulation of TableCachingHandsFlow
					if (hand.IsAnonimousTable)
					{
						// Both branches give the cache the current nicknames under this table's
						// handle; anonymous tables take the removal call.
						_tablesPsdCache.RemoveLeavedPlayers(TableHwnd, hand.Players.Select(x => x.Nickname).ToList());
					}
					else
					{
						_tablesPsdCache.CheckLeavedPlayers(TableHwnd, hand.Players.Select(x => x.Nickname).ToList());
					}

					// On a zoom table, once the hero has folded, the hand stops here, before the
					// hands flow sees it.
					if (hand.HeroPlayerByConfig != null && hand.HeroPlayerByConfig.IsFolded && hand.IsZoom)
						return;

					// After the flow has recorded a hero fold for the current game, later messages
					// for that game are ignored.
					if (_dynamicHandsFlow.СurrentGamenumber == hand.GameNumber && _dynamicHandsFlow.IsHerosFoldHappened)
						return;

					// The flow gets the hand before the hero-action filter, so CanRefreshHud's
					// GetLastHand reflects it even when the HUD is not redrawn.
					_dynamicHandsFlow.OnDynamicHandReceived(hand);

					// With this option on, the HUD changes only when the hero is next to act:
					// first to act in the initial state, otherwise the player after the last
					// action.
					if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction &&
						(hand.IsInInitialState && hand.FirstPlayerToAct != hand.HeroPlayerByConfig ||
						!hand.IsInInitialState && hand.LastAction?.NextPlayerToAct != hand.HeroPlayerByConfig))
						return;

					if (hand.HeroPlayerSitOuted != null) return;

					// A new game number gets fresh data: start-of-hand data when no action has
					// happened yet, action data when the table is first seen mid-hand.
					if (hand.GameNumber != _lastGameNumber)
					{
                        HudData hudData = hand.IsInInitialState
							? HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList())
                            : HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
                        hudData.TableHudManager = this;

						// Создается только одно окно, соседние окна обновляются
						if (!IsHudCreated)
						{
							CreateHud(hudData);
						}
						else
						{
							UpdateHudForNewHand(hudData);
						}

						_lastGameNumber = hand.GameNumber;
					}
					else
					{
						// Same game: action data goes to UpdateHudForHand, which keeps the
						// existing view logic instead of rebuilding it.
						HudData hudData = HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
                        if (hudData != null)
						{
							hudData.TableHudManager = this;

							UpdateHudForHand(hudData);

							_lastGameNumber = hand.GameNumber;
						}
					}
				}
            }
            catch (Exception e)
			{
				Log.LogException("in TableHudManager.HandleDynamicHand", e);
			}
		}

		/// <summary>
		/// Autoimported hand
		/// </summary>
		public void OnHandAutoImported(Hand hand)
		{
			Log.EnterMethod("TableHudManager.OnHandAutoImported");
			lock (_lock)
			{
				// The log session takes the table's name, except in the replayer.
				if (Log.Name != hand.TableName && !string.IsNullOrWhiteSpace(hand.TableName))
				{
					if (!IsReplayer)
						Log.Name = hand.TableName;
				}

				// Equal numbers pass: after game 100, hand 99 is skipped but hand 100 is processed
				// again.
				if (_lastAutoImportedGameNumber != null && _lastAutoImportedGameNumber.Value > hand.GameNumber) // Обновлять худ только если номер игры больше 
				{
					Log.LogMessage($"Skipping updating hud for auto imported hand #{hand.GameNumber} because HUD at this table has been updated for hand with bigger gamenumber #{_lastAutoImportedGameNumber}");
					Log.LeaveMethod("TableHudManager.OnHandAutoImported");
					return;
				}

				Log.LogMessage($"Entered lock in OnHandAutoImported hand#{hand.GameNumber}");

				if (_isDisposed)
				{
					Log.LeaveMethod("TableHudManager.OnHandAutoImported");
					return;
				}

				// Auto-imported hands always use start-of-hand data.
				HudData hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());

				if (hudData == null)
				{
					Log.LeaveMethod("TableHudManager.OnHandAutoImported");
					return;
				}

				hudData.TableHudManager = this;

				//emulation of TableCachingHandsFlow
				if (hudData.Hand.IsAnonimousTable)
				{
					_tablesPsdCache.RemoveLeavedPlayers(TableHwnd, hand.Players.Select(x => x.Nickname).ToList());
				}
				else
				{
					_tablesPsdCache.CheckLeavedPlayers(TableHwnd, hand.Players.Select(x => x.Nickname).ToList());
				}

				// Создаем
				if (!IsHudCreated)
				{
					CreateHud(hudData);
				}
				else
				{
					UpdateHudForNewHand(hudData);
				}

				// Recorded after the create or update call, also when CreateHud declined for
				// stakes or a missing window area.
				_lastAutoImportedGameNumber = hand.GameNumber;
			}
			Log.LeaveMethod("TableHudManager.OnHandAutoImported");
		}

		/// <summary>
		/// Обрабатывает обновления информации о том где были вскрытки
		/// </summary>
		public void HandleNewShowdownInfo(ShowdownHudInfo info)
		{
			// Throws before any logging.
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			Log.EnterMethod("TableHudManager.HandleNewShowdownInfo");
			// Nothing happens until CreateHud has built view logic.
			if (_hudViewLogic != null)
			{
				_hudViewLogic.HandleShowdownHudInfoChanged(info);

				// Stored in CurrentHudData so UpdateHudForNewHand can carry it into the next
				// HudData of the same game.
				CurrentHudData.ShowdownHudInfo = info;
				if (_hudViewLogic.RequiresUpdate)
				{
					UpdateHudForHand(CurrentHudData);
				}
			}

			Log.LeaveMethod("TableHudManager.HandleNewShowdownInfo");
		}

		public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsModeActivated)
		{
			// A new list is built and the reference swapped instead of changing the existing list
			// in place; this method does not take _lock.
			List<string> players = _playersInTableStatsMode.ToList();
			if (isTableStatsModeActivated)
			{
				players.AddIfNotContains(nickname);
			}
			else
			{
				players.RemoveIfExists(nickname);
			}
			_playersInTableStatsMode = players;

			CurrentHudData.PlayersInTableStatsMode = _playersInTableStatsMode.ToList();

			_hudViewLogic?.HandleTableStatsModeSwitch(nickname, isTableStatsModeActivated);

			// CanRefreshCurrentHud reads CurrentHudData when invoked, not when passed.
			_tableHudViewManager.OnHandUpdate(CanRefreshCurrentHud);
		}
		#endregion

		#region Private methods
		public void CreateHud(HudData hudData)
		{
			if (hudData.Hand.TableName != null && hudData.Hand.TableName != Log.Name)
				Log.Name = hudData.Hand.TableName;

			// Logging name is set first so the entry lands in the table's session.
			Log.EnterMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}"); //not in finally

			try
			{
				Log.IncCounter("CreateHud calls");

				Hand hand;

				// Stake limits apply only without an active trial, and replayer hands are exempt.
				if (LicenseProvider.TrialInfoAnswer == null || !LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive)
				{
					if (hudData.HandSource != HandSources.Replayer)
					{
						hand = hudData.Hand;
						var subInfo = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor);

						// An active subscription whose end date lies ahead supplies its own
						// limits; otherwise the fixed limits below apply.
						if (subInfo != null && subInfo.IsActive && subInfo.DateEnds > DateTime.Now)
						{
							// Amounts are multiplied by 100 before comparison; a no-limit big
							// blind of 0.5 becomes 50 and is checked against NlCashMaxBb.
							if ((hand.IsTourney && hand.TournamentInfo.BuyIn * 100 > subInfo.MaxBuyinInCents) ||
								(!hand.IsTourney && (hand.IsLimit && hand.BBAmount * 100 > subInfo.LimCashMaxBb || !hand.IsLimit && hand.BBAmount * 100 > subInfo.NlCashMaxBb)))
							{
								Log.LogWarning("Out of stakes : " + (string.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HH.GetStrokes().FirstOrDefault()));
								_isOutOfStakes = true;
								Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
								return;
							}
						}
						else
						{
							if (hand.IsTourney)
							{
								// Example: a buy-in of 15 gives 1500, above 1300, so the HUD is
								// not created.
								if (hand.TournamentInfo.BuyIn * 100 > 1300)
								{
									Log.LogWarning("Out of stakes : " + (string.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HHString));
									_isOutOfStakes = true;
									Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
									return;
								}
							}
							else
							{
								// Example: a no-limit big blind of 0.25 gives 25 and passes, 0.5
								// gives 50 and is refused; a limit big blind of 2 gives 200 and
								// passes.
								if (hand.IsLimit && hand.BBAmount * 100 > 200 || !hand.IsLimit && hand.BBAmount * 100 > 25)
								{
									Log.LogWarning("Out of stakes : " + (string.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HHString));
									_isOutOfStakes = true;
									Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
									return;
								}
							}
						}
					}
				}

				Rect? windowArea = GetHudDataClientArea(hudData);
				// IsHudCreated stays false, so a later hand tries again.
				if (!windowArea.HasValue) return;

				HudTableArea hudTableArea = HudScaleHelper.GetHudTableArea(windowArea.Value);
				// View logic and CurrentHudData are set before the view exists, so they hold this
				// data even if creation fails.
				_hudViewLogic = new HudViewLogical(hudData, hudTableArea, this);
				_tableHudViewManager = new TableHudViewManager();
				CurrentHudData = hudData;

				bool created = false;
				// Wait blocks the caller until the view creation has run, so created below holds
				// its outcome.
				DispatcherHelper.Invoke(() =>
					{
						try
						{
							_tableHudViewManager.Create(_hudViewLogic, hudData, Log);
							created = true;
						}
						catch (Exception e)
						{
							Log.LogExceptionUnique("Failed to create HDD in  _tableHudViewManager.Create", e, null, Level.Warning);
							// The flag stays false, so a later hand tries CreateHud again.
							IsHudCreated = false;
						}
					}
				).Wait();

				IsHudCreated = created;

			}
			finally
			{
				Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
			}
		}

		public void UpdateHudForNewHand(HudData hudData)
		{
			Log.IncCounter("UpdateHudForNewHand calls");

			if (!IsHudCreated) return;

			Rect? windowArea = GetHudDataClientArea(hudData);
			if (!windowArea.HasValue) return;

			HudTableArea hudTableArea = HudScaleHelper.GetHudTableArea(windowArea.Value);

            // Showdown info is kept only when it belongs to the hand being replaced and that hand
            // was dynamic.
            if (CurrentHudData.ShowdownHudInfo != null && 
                CurrentHudData.Hand.GameNumber == CurrentHudData.ShowdownHudInfo.Hand.GameNumber && 
                CurrentHudData.Hand.IsDynamic)
            {
                hudData.ShowdownHudInfo = CurrentHudData.ShowdownHudInfo;
            }
			CurrentHudData = hudData;

			// New view logic is built for every new hand, with the table area measured again.
			_hudViewLogic = new HudViewLogical(hudData, hudTableArea, this);
			// The refresh check is bound to this hudData, not to whatever CurrentHudData later
			// holds.
			DispatcherHelper.Invoke(() => _tableHudViewManager.OnNewHandReceived(_hudViewLogic, hudData, () => CanRefreshHud(hudData))).Wait();
		}

		public void UpdateHudForHand(HudData hudData)
		{
			Log.IncCounter("UpdateHudForHand calls");

			if (!IsHudCreated) return;

			// Reuses the view logic from the last CreateHud or UpdateHudForNewHand.
			_hudViewLogic.Update(hudData);
			CurrentHudData = hudData;
			DispatcherHelper.Invoke(() => _tableHudViewManager.OnHandUpdate(() => CanRefreshHud(hudData))).Wait();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanRefreshHud(HudData hudData)
		{
			// When updates follow only the hero's actions, the view manager gets no extra
			// refreshes.
			if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction)
				return false;

			long? lastGameNumber = _dynamicHandsFlow.GetLastHand()?.GameNumber;

			// Example: if the flow's last hand is game 42 and hudData holds game 42, this returns
			// false; non-dynamic hands and hands whose last action is the hero's fold also return
			// false.
			if (lastGameNumber == hudData.Hand.GameNumber || !hudData.Hand.IsDynamic || hudData.Hand.IsLastActionHerosFold())
				return false;

			// Reached only for dynamic hands; replayer data still yields false.
			return hudData.HandSource != HandSources.Replayer;
		}

		public HandFromMessageManager GetHandFromMessageProvider(SideSoftware sideSoftware)
		{
			lock (_handFromMessageManagers)
			{
				if (_handFromMessageManagers.ContainsKey(sideSoftware))
					return _handFromMessageManagers[sideSoftware];

				// Built with the current Room and stored, so each side software gets one manager
				// per table.
				HandFromMessageManager manager = new HandFromMessageManager(Room, sideSoftware,
					HeronameProviderFactory.GetHeronameProvider(Room),
					TableTitleDataHelperFactory.GeTableTitleDataHelper(Room),
					VerifyTableTitleFactory.GetVerifyTableTitle(Room));
				_handFromMessageManagers.Add(sideSoftware, manager);
				return manager;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Rect? GetHudDataClientArea(HudData hudData)
		{
			// Measures the window named by hudData, which may differ from TableHwnd.
			Rect? area = WinApiHelper.GetClientArea(hudData.TableHwnd);
			if (!area.HasValue)
			{
				LogSessions.GetSession(hudData.Hand.TableName ?? "UnknownTableName").LogWarning("Can't show hud for table because WinApiHelper.GetWindowArea returned null in TableHudController.CreateHud");
				return null;
			}

			if (hudData.HandSource == HandSources.Replayer)
			{
				// In the replayer the shadow margin is removed and the top adjusted by -30; when a
				// replayer hand is loaded, its size replaces width and height while the top-left
				// corner stays.
				area = area.Value.SubsctractMargin(MaterialWindow.ShadowMarginShift).ExtentTop(-30);
				if (hudData.ReplayerViewModel?.CurrentHand == null)
				{
					return area;
				}
				area = new Rect(
					area.Value.Left,
					area.Value.Top,
					hudData.ReplayerViewModel.CurrentHand.ReplayerSize.Width,
					hudData.ReplayerViewModel.CurrentHand.ReplayerSize.Height);
			}

			return area;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect? GetTableClientArea()
        {
			Rect? a = WinApiHelper.GetClientArea(TableHwnd);
			if (!a.HasValue)
			{
				return null;
			}

			if (IsReplayer)
			{
				// Unlike GetHudDataClientArea, a replayer window lower than 30 gives null before
				// the -30 adjustment; a height of 20 returns null.
				if (a.Value.Height < 30) return null;
				a = a.Value.SubsctractMargin(MaterialWindow.ShadowMarginShift).ExtentTop(-30);
				if (CurrentHudData?.ReplayerViewModel?.CurrentHand == null)
				{
					return a;
				}
				a = new Rect(
					a.Value.Left,
					a.Value.Top,
					CurrentHudData.ReplayerViewModel.CurrentHand.ReplayerSize.Width,
					CurrentHudData.ReplayerViewModel.CurrentHand.ReplayerSize.Height);
			}

			return a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect? GetTablePrescaleClientArea()
		{
			Rect? a = GetTableClientArea();
			if (!a.HasValue) return null;

			// Same client area, reduced to the prescaled rectangle HudScaleHelper computes for it.
			return HudScaleHelper.GetHudTableArea(a.Value).PrescaledClientArea;
		}
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnProfileSwitched(GameTypeOption gameType, int profileId)
		{
			// The passed gameType is changed in place and the config saved before the HUD reloads.
			gameType.HudProfileId = profileId;
			ConfigGameTypes.I.RequiresProfilesDialog = true;
			ConfigGameTypes.I.Save();
			ReloadHudForGameType(gameType, profileId);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
		{
			// Inserted at the front only when no equal entry exists; an existing entry keeps its
			// position.
			if (!ConfigGameTypes.I.PreviousGameTypesInHud.Any(a => a.Equals(gameType)))
			{
				ConfigGameTypes.I.PreviousGameTypesInHud.InsertAndRefresh(0, gameType);
			}

			ConfigGameTypes.I.Save();
			ReloadHudForGameType(gameType, profileId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReloadHudForGameType(GameTypeOption gameType, int profileId)
		{
			HudData hudData = null;
			// The current data's state decides which builder runs; hand, source, preferred seat
			// and replayer model are reused with the new game type.
			if (CurrentHudData.IsInitialHandState)
			{
				hudData = HudDataHelper.GetHudDataOnHandStart(
						CurrentHudData.Hand,
						CurrentHudData.HandSource,
						CurrentHudData.PlayerOnPrefferedSeat,
						Log, _playersInTableStatsMode.ToList(),
						gameType,
						CurrentHudData.ReplayerViewModel);
			}
			else
			{
				hudData = HudDataHelper.GetHudDataOnActionInHand(
							CurrentHudData.Hand,
							CurrentHudData.HandSource,
							CurrentHudData.PlayerOnPrefferedSeat,
							Log, _playersInTableStatsMode.ToList(),
							gameType,
							CurrentHudData.ReplayerViewModel);
			}

			if (hudData == null)
				return;

			hudData.GameTypeOption = gameType;
			// Profile and popup proxy come from profileId instead of whatever the builder chose.
			hudData.HudProfile = profileId.GetEntity<HudProfile>();
			hudData.HudPopupProxy = Workflow.Get<HudProfileProxyProvider>().GetProxy(profileId);
			hudData.TableHudManager = this;
			// Through UpdateHudForNewHand, so nothing is shown if the HUD was never created.
			UpdateHudForNewHand(hudData);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
		{
			lock (_lock)
			{
				// Set under _lock, so HandleDynamicHand and OnHandAutoImported, which check it
				// under the same lock, stop after this point.
				_isDisposed = true;
				if (Log != null)
				{
					LogSessions.RemoveSession(Log);
				}

				DispatcherOperation dispatcherOperation = DispatcherHelper.InvokeIfNotSTA(
					delegate
					{
						_tableHudViewManager?.Dispose();
					});

				// When the helper returns an operation, the lock is held until the view has been
				// disposed.
				if (dispatcherOperation == null)
					return;

				dispatcherOperation.Wait();
			}
		}

        /// <summary>
        /// Evaluates CurrentHudData at each call, following later replacements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanRefreshCurrentHud() => CanRefreshHud(CurrentHudData);
    }
}
