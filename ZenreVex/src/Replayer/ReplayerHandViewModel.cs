/*
 * Replays a poker hand by holding a list of precomputed hand states and an index into it, and
 * copying one state at a time onto bindable properties for the pot, pot chips, board cards and
 * seats. Each navigation method first applies the target state while CurrentHandStateIndex still
 * points at the state being left, then runs street-change animations, and only then moves the
 * index. That order lets SetHandState and the animation helpers compare old against new to choose
 * a direction. Layout values are recomputed from the profile's size-relative coordinates whenever
 * ReplayerSize is set, and seat view models are built on the first state applied and updated in
 * place after that.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Replayer.Chips;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Acts both as the source of navigation state (current and last street, whether next or
    /// previous moves exist) and as the handler of navigation commands, keeping both in this one
    /// object.
    /// </summary>
    public class ReplayerHandViewModel : ObservableObject, IReplayerHandNavigationStateProvider, IReplayerHandNavigationObserver
    {
        private ParseAndProcess.Hand _hand;
        private string _nicknameOnPrefferedSeat;
        /// <summary>
        /// Public field passed to each seat view model's constructor and to its Arrange call.
        /// </summary>
        public int TableSize;
        private ReplayerProfile _replayerProfile;
        private BitmapImage _tableImage;
        /// <summary>
        /// Stays null until the first SetHandState call builds it from that state's seats.
        /// </summary>
        private List<ReplayerSeatViewModel> _seats;
        private Size _replayerSize;
        private Point _playingAreaVerticalOffset;
        private Point _boardCardsStartPoint;

        private Point _potStartPoint;
        private Point _potChipsStartPoint;
        private double _potFontSize;
        private double _boardCardWidth;
        private List<Card> _boardCards;
        private double _pot;
        /// <summary>
        /// Each inner list is one heap of chips drawn in the pot, so the outer list is bounded by
        /// the profile's maximum heap count.
        /// </summary>
        private List<List<ReplayerChip>> _potChipHeaps;
        private double _initialPot;
        private readonly bool _isMini;
        private Action<Streets> _streetCardsAnimated;
        private Action<Streets> _streetCardsBackAnimated;
        private Action<ReplayerHandViewModel, ReplayerHandStateChangedEventArgs> _handStateChanged;
        /// <summary>
        /// Starts empty, so CurrentHandState and every index-based navigation call throws until
        /// states are assigned.
        /// </summary>
        private List<ReplayerHandState> _handStates = new List<ReplayerHandState>();
        private int _currentHandStateIndex;
        private double _chipWidth;
        private double _colorMarkerWidth;
        private PotOdds _potOdds;
        private Action _stateUpdated;

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the index is outside HandStates, for example
        /// while the list is still empty.
        /// </summary>
        public ReplayerHandState CurrentHandState => HandStates[CurrentHandStateIndex];

        public List<ReplayerHandState> HandStates
        {
            get => _handStates;
            set => _handStates = value;
        }

        public ReplayerProfile ReplayerProfile
        {
            get => _replayerProfile;
            set => _replayerProfile = value;
        }

        public BitmapImage TableImage
        {
            get => _tableImage;
            set => _tableImage = value;
        }

        public List<ReplayerSeatViewModel> Seats
        {
            get => _seats;
            set => _seats = value;
        }

        #region Arrangable Object Properties

        public Size ReplayerSize
        {
            get
            {
                return _replayerSize;
            }

            // Runs OnReplayerSizeChanged before raising the notification, so the board, pot and
            // chip positions already match the new size when listeners react.
            set
            {
                _replayerSize = value;
                OnReplayerSizeChanged();
                RaisePropertyChanged(nameof(ReplayerSize));
            }
        }

        public Point PlayingAreaVerticalOffset
        {
            get => _playingAreaVerticalOffset;
            set
            {
                _playingAreaVerticalOffset = value;
                RaisePropertyChanged(nameof(PlayingAreaVerticalOffset));
            }
        }

        public Point BoardCardsStartPoint
        {
            get => _boardCardsStartPoint;
            set
            {
                _boardCardsStartPoint = value;
                RaisePropertyChanged(nameof(BoardCardsStartPoint));
            }
        }

        public Point PotStartPoint
        {
            get => _potStartPoint;
            set
            {
                _potStartPoint = value;
                RaisePropertyChanged(nameof(PotStartPoint));
            }
        }

        public Point PotChipsStartPoint
        {
            get => _potChipsStartPoint;
            set
            {
                _potChipsStartPoint = value;
                RaisePropertyChanged(nameof(PotChipsStartPoint));
            }
        }

        public double PotFontSize
        {
            get => _potFontSize;
            set
            {
                _potFontSize = value;
                RaisePropertyChanged(nameof(PotFontSize));
            }
        }

        public double BoardCardWidth
        {
            get => _boardCardWidth;
            set
            {
                _boardCardWidth = value;
                RaisePropertyChanged(nameof(BoardCardWidth));
            }
        }

        public List<Card> BoardCards
        {
            get => _boardCards;
            set
            {
                _boardCards = value;
                RaisePropertyChanged(nameof(BoardCards));
            }
        }

        public double Pot
        {
            get => _pot;
            set
            {
                _pot = value;
                RaisePropertyChanged(nameof(Pot));
            }
        }

        public List<List<ReplayerChip>> PotChipHeaps
        {
            get => _potChipHeaps;
            set
            {
                _potChipHeaps = value;
                RaisePropertyChanged(nameof(PotChipHeaps));
            }
        }

        public double InitialPot
        {
            get => _initialPot;
            set
            {
                _initialPot = value;
                RaisePropertyChanged(nameof(InitialPot));
            }
        }

        #endregion

        /// <summary>
        /// Raises no change notification, and SetHandState reads it as the state being left, so it
        /// must only be moved after a state has been applied.
        /// </summary>
        public int CurrentHandStateIndex { get => _currentHandStateIndex; set => _currentHandStateIndex = value; }
        public double ChipWidth
        {
            get => _chipWidth;
            set
            {
                _chipWidth = value;
                RaisePropertyChanged(nameof(ChipWidth));
            }
        }
        public double ColorMarkerWidth
        {
            get => _colorMarkerWidth;
            set {
                _colorMarkerWidth = value;
                RaisePropertyChanged(nameof(ColorMarkerWidth));
            }
        }
        public PotOdds PotOdds
        {
            get => _potOdds;
            set
            {
                _potOdds = value;
                RaisePropertyChanged(nameof(PotOdds));
            }
        }

        public ParseAndProcess.Hand Hand { get => _hand; set => _hand = value; }
        public string NicknameOnPrefferedSeat { get => _nicknameOnPrefferedSeat; set => _nicknameOnPrefferedSeat = value; }
        public bool IsMini => _isMini;

        /// <summary>
        /// Event with will be raised when street cards are animated.
        /// </summary>
        public event Action<Streets> StreetCardsAnimated
        {
            add => _streetCardsAnimated += value;
            remove => _streetCardsAnimated -= value;
        }

        /// <summary>
        /// Event with will be raised when street cards are animated backwards.
        /// </summary>
        public event Action<Streets> StreetCardsBackAnimated
        {
            add => _streetCardsBackAnimated += value;
            remove => _streetCardsBackAnimated -= value;
        }

        public event Action<ReplayerHandViewModel, ReplayerHandStateChangedEventArgs> HandStateChanged
        {
            add => _handStateChanged += value;
            remove => _handStateChanged -= value;
        }

        public void SetHandState(ReplayerHandState handState, bool animated)
        {
            try
            {
                // Shows either the pot in big blinds or the raw amount depending on config,
                // rounded to two decimals before the Rounded extension is applied.
                Pot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.PotInBB, 2) : Math.Round(handState.Pot, 2)).Rounded();

                // The chip heaps are always built from the raw initial pot, never the big-blind
                // value, so the chip picture follows money amounts even when labels show big
                // blinds.
                PotChipHeaps = ChipHelper.GetChipHeaps(ChipHelper.GetChips(handState.InitialPot.Rounded(), ReplayerProfile.Chips), ReplayerProfile.MaxChipHeapsInPot, ReplayerProfile.MaxChipsInHeap);
                InitialPot = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? Math.Round(handState.InitialPotInBB, 2) : Math.Round(handState.InitialPot, 2)).Rounded();

                // ToList gives the view its own list; a state with no board cards leaves
                // BoardCards null.
                BoardCards = handState.BoardCards?.ToList();

                this.PotOdds = handState.PotOdds;

                // On the first call seats are created from the state and nothing is animated,
                // because there is no earlier state to animate from.
                if (Seats == null)
                {
                    Seats = handState.Seats.Select(x => new ReplayerSeatViewModel(x, this.ReplayerProfile, this.TableSize, this)).ToList();
                }
                else
                {
                    //set all states
                    for (int i = 0; i < handState.Seats.Count; i++)
                    {
                        Seats[i].SetState(handState.Seats[i]);
                        if (animated)
                        {
                            // A higher StateIndex in the target means a forward step; an equal or
                            // lower one takes the backward animation.
                            if (HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex)
                                Seats[i].AnimateStateSwitchToNext(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                            else
                                Seats[i].AnimateStateSwitchToPrevious(HandStates[CurrentHandStateIndex].Seats[i], handState.Seats[i]);
                        }
                    }
                }

                // The event carries the state being left (null if the index is out of range), the
                // new state, and true when moving forward.
                _handStateChanged?.Invoke(this, new ReplayerHandStateChangedEventArgs(CurrentHandStateIndex >= 0 && CurrentHandStateIndex < HandStates.Count ? HandStates[CurrentHandStateIndex] : null, handState, HandStates[CurrentHandStateIndex].StateIndex < handState.StateIndex));
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so properties set before the failing step
                // keep their new values.
                LogSessions.Main.LogException("in ReplayerHandViewModel.SetHandState", e);
            }
        }
        /// <summary>
        /// Expects the state being left and the state just applied; it only adds effects that
        /// depend on a street change or the end of the hand.
        /// </summary>
        public void AddAnimationsToNextState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                //Round End
                if (newHandState != null && prevHandState != null && newHandState.Street > prevHandState.Street)
                {
                    Seats?.NotNull().ForEach(x =>
                    {
                        var prevstate = prevHandState.GetSeatState(x.Nickname);
                        x.BetAmount = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? prevstate.BetAmountInBB : prevstate.BetAmount).Rounded();
                        // ChipsAmount takes the raw bet amount even when the bet label is shown in
                        // big blinds.
                        x.ChipsAmount = prevstate.BetAmount.Rounded();
                        x.RaiseChipsToPotAnimated(this.PotChipsStartPoint);
                    });

                    // Listeners receive the new street so they can deal its board cards.
                    _streetCardsAnimated?.Invoke(newHandState.Street);
                }

                // The final state clears the pot values SetHandState just set, so the pot appears
                // empty once the hand is over.
                if (newHandState != null && newHandState.IsFinalState)
                {
                    //final state
                    Pot = 0;
                    InitialPot = 0;
                    PotChipHeaps = null;
                }
            }
            catch (Exception ex)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToNextState", ex);
            }
        }
        /// <summary>
        /// Called with the later state being left as prevHandState and the earlier target as
        /// newHandState.
        /// </summary>
        public void AddAnimationsToPreviosState(ReplayerHandState prevHandState, ReplayerHandState newHandState)
        {
            try
            {
                //state was moved back
                if (prevHandState != null && newHandState.Street < prevHandState.Street)
                {
                    // Restores the board of the later street being left, so the back animation has
                    // those cards on the table to take away.
                    BoardCards = prevHandState.BoardCards.ToList();
                    _streetCardsBackAnimated?.Invoke(prevHandState.Street);
                }
            }
            catch (Exception ex)
            {
                LogSessions.Replayer.LogException("in Replayer.AddAnimationsToPreviosState", ex);
            }
        }

        /// <summary>
        /// Called when ReplayerSize is changed.
        /// Proporsionally changes sizes according to replayer profile
        /// </summary>
        public void OnReplayerSizeChanged()
        {
            var size = this.ReplayerSize;
            // Seats are re-arranged even when no profile is set, but the board, pot and chip
            // layout values are only updated when one exists.
            Seats?.ForEach(x => x?.Arrange(size, this.ReplayerProfile, this.TableSize));

            if (this.ReplayerProfile != null)
            {
                BoardCardWidth = this.ReplayerProfile.BoardCardWidth * size.Width;
                BoardCardsStartPoint = this.ReplayerProfile.BoardTopLeftCorner.Scale(size.Width, size.Height);
                PotStartPoint = this.ReplayerProfile.PotTopLeftCorner.Scale(size.Width, size.Height);
                PotChipsStartPoint = this.ReplayerProfile.PotChipsStartPoint.Scale(size.Width, size.Height);
                ChipWidth = size.Width * this.ReplayerProfile.ChipWidth;
                ColorMarkerWidth = size.Width * this.ReplayerProfile.ColorMarkerWidth;
            }
        }

        /// <summary>
        /// Only the constructor sets _isMini, so a view model is mini or full for its whole
        /// lifetime.
        /// </summary>
        public ReplayerHandViewModel(bool isMini)
        {
            _isMini = isMini;
        }

        public Streets CurrentStreet => CurrentHandState.Street;

        /// <summary>
        /// With five states and the index at 4 this is false, since 4 is not below 5 - 1.
        /// </summary>
        public bool IsNextActionAvailable => CurrentHandStateIndex < HandStates.Count - 1;

        public bool IsPreviousActionAvailable => CurrentHandStateIndex > 0;

        /// <summary>
        /// Read from Hand rather than from HandStates, so Hand must be assigned before this is
        /// used.
        /// </summary>
        public Streets LastStreet => Hand.LastStreet;

        public event Action StateUpdated
        {
            add => _stateUpdated += value;
            remove => _stateUpdated -= value;
        }

        /// <summary>
        /// Callers must check IsNextActionAvailable first, otherwise the index lookup throws.
        /// </summary>
        public void OnNextAction()
        {
            var nextState = HandStates[CurrentHandStateIndex + 1];
            SetHandState(nextState, true);
            // Here HandStates[CurrentHandStateIndex] is still the state being left, since the
            // increment comes after.
            AddAnimationsToNextState(HandStates[CurrentHandStateIndex], nextState);
            CurrentHandStateIndex++;
        }

        public void OnPreviousAction()
        {
            // Callers must check IsPreviousActionAvailable first; at index 0 the lookup of -1
            // throws.
            var prevState = HandStates[CurrentHandStateIndex - 1];
            SetHandState(prevState, true);
            // The first argument is the state being left, which is the later one when stepping
            // back.
            AddAnimationsToPreviosState(HandStates[CurrentHandStateIndex], prevState);
            CurrentHandStateIndex--;
        }

        public void OnSwitchStreet(Streets street)
        {
            // Jumps to the first state recorded for that street; if the hand never reached it,
            // nothing changes.
            var state = HandStates.FirstOrDefault(x => x.Street == street);
            if (state != null)
            {
                // Street jumps are applied without animation and without the street-change
                // helpers.
                SetHandState(state, false);
                CurrentHandStateIndex = HandStates.IndexOf(state);
            }
        }

        public void OnSkipToEnd()
        {
            // Last throws on an empty list; the jump is applied without animation.
            var lastState = HandStates.Last();
            SetHandState(lastState, false);
            CurrentHandStateIndex = HandStates.Count - 1;
        }

        public void OnReset()
        {
            // Resets to the first state without animation, which throws when no states exist.
            var state = HandStates[0];
            SetHandState(state, false);
            CurrentHandStateIndex = 0;
        }
    }
}
