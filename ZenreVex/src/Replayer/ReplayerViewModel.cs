/*
 * Drives the replayer over a fixed set of hands. LoadHand builds a ReplayerHandViewModel from the
 * states ReplayerHandStatesBuilder makes and starts it at state 0. RefreshHandList applies the
 * filter to produce HandList, and next and previous navigation move by position in that list. The
 * action commands are handed on to the current hand and stay disabled while no hand is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using RelayCommand = Common.RelayCommand;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// The replayer: one hand played back state by state, and the list of hands it can go to,
    /// narrowed by the hand list filter. CurrentHandChanged tells when another hand is loaded.
    /// </summary>
    public class ReplayerViewModel : ObservableObject, IReplayerHandListNavigationObserver, IReplayerHandListNavigationStateProvider
    {
        /// <summary>The replayer's table size when it opens.</summary>
        public static readonly Size DefaultReplayerSize = new Size(800, 550);

        private readonly List<Hand> _hands;
        private readonly string _playerInFocus;
        private ReplayerHandViewModel _currentHand;
        private List<ReplayerHandListItem> _handList;
        private Size _replayerSize = DefaultReplayerSize;

        public ReplayerViewModel(List<Hand> hands, Hand currentHand, string playerInFocus, ReplayerProfile replayerProfile)
        {
            // The list is copied, so inserting the current hand never changes the caller's list.
            _hands = hands?.ToList() ?? new List<Hand>();
            if (currentHand != null && !_hands.Contains(currentHand))
                _hands.Insert(0, currentHand);
            _playerInFocus = playerInFocus;
            ReplayerProfile = replayerProfile;
            Filter = new ReplayerHandListFilter();

            NextActionCommand = new RelayCommand(() => CurrentHand.OnNextAction(), () => CurrentHand?.IsNextActionAvailable == true);
            PreviousActionCommand = new RelayCommand(() => CurrentHand.OnPreviousAction(), () => CurrentHand?.IsPreviousActionAvailable == true);
            ResetCommand = new RelayCommand(() => CurrentHand.OnReset(), () => CurrentHand != null);
            SkipToEndCommand = new RelayCommand(() => CurrentHand.OnSkipToEnd(), () => CurrentHand != null);
            // The street name is parsed from the command parameter. Execution is allowed only when
            // the name parses and the hand has a state on that street.
            SwitchStreetCommand = new RelayCommand<string>(x => CurrentHand.OnSwitchStreet((Streets)Enum.Parse(typeof(Streets), x)),
                x => CurrentHand != null && Enum.TryParse(x, out Streets street) && CurrentHand.HandStates.Any(s => s.Street == street));
            NextHandCommand = new RelayCommand(OnNextHand, () => IsNextHandAvailable);
            PreviousHandCommand = new RelayCommand(OnPreviousHand, () => IsPreviousHandAvailable);
            ShowHandHistoryCommand = new RelayCommand(() => Workflow.Get<IShowHandHistoryService>().ShowHandHistory(CurrentHand.Hand.HH),
                () => !string.IsNullOrEmpty(CurrentHand?.Hand?.HH));

            // The list is built before any hand is loaded, so the filter is first set from the
            // first hand in the list.
            RefreshHandList();
            // With no hands at all, nothing is loaded and CurrentHand stays null.
            LoadHand(currentHand ?? _hands.FirstOrDefault());
        }

        public event Action<ReplayerViewModel> CurrentHandChanged;

        public ReplayerProfile ReplayerProfile { get; }
        public ReplayerHandListFilter Filter { get; }

        public ICommand NextActionCommand { get; }
        public ICommand PreviousActionCommand { get; }
        public ICommand ResetCommand { get; }
        public ICommand SkipToEndCommand { get; }
        public ICommand SwitchStreetCommand { get; }
        public ICommand NextHandCommand { get; }
        public ICommand PreviousHandCommand { get; }
        public ICommand ShowHandHistoryCommand { get; }

        public ReplayerHandViewModel CurrentHand
        {
            get => _currentHand;
            private set
            {
                _currentHand = value;
                RaisePropertyChanged(nameof(CurrentHand));
                // SelectedItem is derived from CurrentHand, so it is announced too.
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>The size of the table drawn; the hand's seats and board follow it.</summary>
        public Size ReplayerSize
        {
            get => _replayerSize;
            set
            {
                _replayerSize = value;
                if (CurrentHand != null)
                    CurrentHand.ReplayerSize = value;
                RaisePropertyChanged(nameof(ReplayerSize));
            }
        }

        /// <summary>The hands the filter lets through, the one shown always among them.</summary>
        public List<ReplayerHandListItem> HandList
        {
            get => _handList;
            private set
            {
                _handList = value;
                RaisePropertyChanged(nameof(HandList));
            }
        }

        public ReplayerHandListItem SelectedItem
        {
            // This is null when the hand shown is not in the list or no list exists yet.
            get => HandList?.FirstOrDefault(x => x.Hand == CurrentHand?.Hand);
            set
            {
                // Choosing the hand already shown does nothing.
                if (value != null && value.Hand != CurrentHand?.Hand)
                    LoadHand(value.Hand);
            }
        }

        public bool FilterByTable
        {
            get => Filter.FilterByTable;
            set
            {
                Filter.FilterByTable = value;
                RefreshHandList();
            }
        }

        public bool FilterByPlayerVpip
        {
            get => Filter.FilterByPlayerVpip;
            set
            {
                Filter.FilterByPlayerVpip = value;
                RefreshHandList();
            }
        }

        public bool FilterByPlayerShowdowns
        {
            get => Filter.FIlterByPlayerShowdowns;
            set
            {
                Filter.FIlterByPlayerShowdowns = value;
                RefreshHandList();
            }
        }

        /// <summary>Pot, bets and stacks in big blinds instead of amounts; saved in the settings.</summary>
        public bool ShowBbsInsteadOfAmounts
        {
            get => ConfigReplayer.I.ShowBbsInsteadOfAmounts;
            set
            {
                ConfigReplayer.I.ShowBbsInsteadOfAmounts = value;
                ConfigReplayer.I.Save();
                // The current state is applied again, so the amounts on screen switch format at
                // once.
                CurrentHand?.SetHandState(CurrentHand.CurrentHandState, false);
                RaisePropertyChanged(nameof(ShowBbsInsteadOfAmounts));
            }
        }

        /// <summary>
        /// GetCurrentIndex returns -1 when there is no list or the hand is not in it, and the range
        /// checks reject that. For example, with 5 items, index 3 has a next hand and index 4 does
        /// not.
        /// </summary>
        public bool IsNextHandAvailable => GetCurrentIndex() is int i && i >= 0 && i < HandList.Count - 1;
        public bool IsPreviousHandAvailable => GetCurrentIndex() is int i && i > 0;

        public void OnNextHand()
        {
            // The check is repeated because this method is public and can be called without the
            // command.
            if (IsNextHandAvailable)
                LoadHand(HandList[GetCurrentIndex() + 1].Hand);
        }

        public void OnPreviousHand()
        {
            if (IsPreviousHandAvailable)
                LoadHand(HandList[GetCurrentIndex() - 1].Hand);
        }

        /// <summary>Shows the hand from its start.</summary>
        public void LoadHand(Hand hand)
        {
            if (hand == null)
                return;

            var handViewModel = new ReplayerHandViewModel(false)
            {
                Hand = hand,
                TableSize = hand.TableSize,
                ReplayerProfile = ReplayerProfile,
                NicknameOnPrefferedSeat = _playerInFocus ?? hand.Heroname,
                HandStates = ReplayerHandStatesBuilder.Build(hand),
            };
            // Build always produces at least the opening state, so index 0 exists.
            handViewModel.SetHandState(handViewModel.HandStates[0], false);
            handViewModel.CurrentHandStateIndex = 0;
            handViewModel.ReplayerSize = ReplayerSize;

            CurrentHand = handViewModel;
            // Only the table filter depends on the hand shown, so the list is rebuilt only when
            // that filter is on.
            if (Filter.FilterByTable)
                RefreshHandList();
            // The event fires after CurrentHand is set, so handlers see the new hand.
            CurrentHandChanged?.Invoke(this);
        }

        /// <summary>
        /// Applies the filter. The table filter keeps the table of the hand shown, the player
        /// filters the player in focus (the hero when none is).
        /// </summary>
        public void RefreshHandList()
        {
            // Before any hand is loaded, the first hand stands in for the one shown.
            Hand shown = CurrentHand?.Hand ?? _hands.FirstOrDefault();
            Filter.TableFilterHand = shown;
            string nickname = _playerInFocus ?? shown?.Heroname;
            // The room falls back to Rooms.Unrecognized when there is no hand.
            Filter.Player = new NicknameRoom { Nickname = nickname, Room = shown?.Room ?? Rooms.Unrecognized };

            // The hand shown is kept even if the filter rejects it, so the selection and the index
            // still find it.
            HandList = _hands.Where(x => x == shown || Filter.Hits(x))
                .Select(x => ReplayerHandListItem.Fromhand(x, _playerInFocus))
                .ToList();
            // The list has been replaced, so the selected item is announced again.
            RaisePropertyChanged(nameof(SelectedItem));
        }

        private int GetCurrentIndex()
        {
            return HandList?.FindIndex(x => x.Hand == CurrentHand?.Hand) ?? -1;
        }
    }
}
