using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// A seat of the replayer's table: the player, his stack, bet and cards at the state shown, the
    /// place of the seat for the replayer's size, and the animations of a move between states, which
    /// the seat's view plays.
    /// </summary>
    public class ReplayerSeatViewModel : ObservableObject
    {
        private readonly int _tableSize;
        private ReplayerSeatState _state;
        private double _betAmount;
        private double _chipsAmount;
        private double _stack;
        private bool _isActive;
        private bool _isFolded;
        private bool _isCardsHidden;
        private bool _isCardsVisible;
        private List<ReplayerCardViewModel> _hiddenCards;
        private List<ReplayerCardViewModel> _visibleCards;
        private ReplayerRect _seatBounds;
        private Point _chipsLeftBottomCorner;

        public event Action<ActionTypes> ActionAnimated;
        public event Action FoldAnimated;
        public event Action FoldBackAnimated;
        public event Action<double, double> ChipsToWinnerAnimated;
        public event Action IsActiveAnimated;
        public event Action ChipsAnimated;
        public event Action<Point> ChipsToPotAnimated;
        public event Action ChipsBackAnimated;
        public event Action<double, double> ExtraChipsAnimated;
        public event Action<double, double> ExtraChipsBackAnimated;
        public event Action<Point> ChipsToPotBackAnimated;

        public ReplayerSeatViewModel(ReplayerSeatState state, ReplayerProfile replayerProfile, int tableSize, ReplayerHandViewModel parentHandViewModel)
        {
            ReplayerProfile = replayerProfile;
            _tableSize = tableSize;
            ParentHandViewModel = parentHandViewModel;
            SetState(state);
        }

        public ReplayerHandViewModel ParentHandViewModel { get; }
        public ReplayerProfile ReplayerProfile { get; }
        public string Nickname => _state.Nickname;
        public int SeatNmb => _state.SeatNmb;
        public double ChipWidth => ParentHandViewModel.ChipWidth;

        /// <summary>The bet shown, in big blinds or in chips as the replayer's settings say.</summary>
        public double BetAmount
        {
            get => _betAmount;
            set { _betAmount = value; RaisePropertyChanged(nameof(BetAmount)); }
        }

        /// <summary>The chips drawn in front of the seat, always in chips.</summary>
        public double ChipsAmount
        {
            get => _chipsAmount;
            set { _chipsAmount = value; RaisePropertyChanged(nameof(ChipsAmount)); RaisePropertyChanged(nameof(ChipHeaps)); }
        }

        /// <summary>The chips in front of the seat as the theme's chips, in heaps.</summary>
        public List<List<Chips.ReplayerChip>> ChipHeaps => Chips.ChipHelper.GetChipHeaps(
            Chips.ChipHelper.GetChips(ChipsAmount, ReplayerProfile?.Chips), ReplayerProfile?.MaxChipHeapsInBet ?? 0, ReplayerProfile?.MaxChipsInHeap ?? 0);

        /// <summary>The stack shown, in big blinds or in chips.</summary>
        public double Stack
        {
            get => _stack;
            set { _stack = value; RaisePropertyChanged(nameof(Stack)); }
        }

        public bool IsActive
        {
            get => _isActive;
            set { _isActive = value; RaisePropertyChanged(nameof(IsActive)); }
        }

        public bool IsFolded
        {
            get => _isFolded;
            set { _isFolded = value; RaisePropertyChanged(nameof(IsFolded)); }
        }

        /// <summary>Keeps the face-down cards drawn while they fade out.</summary>
        public bool IsCardsHidden
        {
            get => _isCardsHidden;
            set { _isCardsHidden = value; RaisePropertyChanged(nameof(IsCardsHidden)); }
        }

        /// <summary>Keeps the face-up cards drawn while they fade out.</summary>
        public bool IsCardsVisible
        {
            get => _isCardsVisible;
            set { _isCardsVisible = value; RaisePropertyChanged(nameof(IsCardsVisible)); }
        }

        /// <summary>Face-down cards of a player still in the hand whose cards are not shown.</summary>
        public List<ReplayerCardViewModel> HiddenCards
        {
            get => _hiddenCards;
            set { _hiddenCards = value; RaisePropertyChanged(nameof(HiddenCards)); }
        }

        /// <summary>The cards shown face up.</summary>
        public List<ReplayerCardViewModel> VisibleCards
        {
            get => _visibleCards;
            set { _visibleCards = value; RaisePropertyChanged(nameof(VisibleCards)); }
        }

        public ReplayerRect SeatBounds
        {
            get => _seatBounds;
            set { _seatBounds = value; RaisePropertyChanged(nameof(SeatBounds)); }
        }

        /// <summary>Where the chips in front of the seat stand, toward the middle of the table.</summary>
        public Point ChipsLeftBottomCorner
        {
            get => _chipsLeftBottomCorner;
            set { _chipsLeftBottomCorner = value; RaisePropertyChanged(nameof(ChipsLeftBottomCorner)); }
        }

        public void SetState(ReplayerSeatState state)
        {
            _state = state;
            bool inBB = ConfigReplayer.I.ShowBbsInsteadOfAmounts;
            BetAmount = (inBB ? state.BetAmountInBB : state.BetAmount).Rounded();
            ChipsAmount = state.BetAmount.Rounded();
            Stack = (inBB ? state.StackInBB : state.Stack).Rounded();
            IsActive = state.IsActive;
            IsFolded = state.IsFolded;

            int cardsCount = state.Cards?.Count ?? 2;
            VisibleCards = state.IsCardsShown && state.Cards != null
                ? state.Cards.Select((x, i) => new ReplayerCardViewModel { Card = x, Bounds = GetCardBounds(i, state.Cards.Count) }).ToList()
                : new List<ReplayerCardViewModel>();
            HiddenCards = !state.IsCardsShown && !state.IsFolded
                ? Enumerable.Range(0, cardsCount).Select(i => new ReplayerCardViewModel { IsHidden = true, Bounds = GetCardBounds(i, cardsCount) }).ToList()
                : new List<ReplayerCardViewModel>();
            RaisePropertyChanged(nameof(Nickname));
        }

        /// <summary>
        /// The animations of a step forward from oldState to newState; the new state is already
        /// set, and amounts that an animation adds when it ends are put back to the old ones first.
        /// </summary>
        public void AnimateStateSwitchToNext(ReplayerSeatState oldState, ReplayerSeatState newState)
        {
            if (newState.LastAction != null && (newState.LastAction != oldState.LastAction || newState.BetAmount != oldState.BetAmount))
                ActionAnimated?.Invoke(newState.LastAction.Value);

            if (!oldState.IsFolded && newState.IsFolded)
            {
                // The cards stay drawn while they fade.
                HiddenCards = oldState.IsCardsShown ? new List<ReplayerCardViewModel>() : Enumerable.Range(0, oldState.Cards?.Count ?? 2)
                    .Select(i => new ReplayerCardViewModel { IsHidden = true, Bounds = GetCardBounds(i, oldState.Cards?.Count ?? 2) }).ToList();
                FoldAnimated?.Invoke();
            }

            if (newState.BetAmount > oldState.BetAmount)
            {
                if (oldState.BetAmount <= 0)
                    ChipsAnimated?.Invoke();
                else
                {
                    double deltaBet = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? newState.BetAmountInBB - oldState.BetAmountInBB : newState.BetAmount - oldState.BetAmount);
                    BetAmount = (ConfigReplayer.I.ShowBbsInsteadOfAmounts ? oldState.BetAmountInBB : oldState.BetAmount).Rounded();
                    ChipsAmount = oldState.BetAmount.Rounded();
                    ExtraChipsAnimated?.Invoke(newState.BetAmount - oldState.BetAmount, deltaBet);
                }
            }

            if (newState.AmountWon > 0 && oldState.AmountWon <= 0)
            {
                ChipsAmount = newState.AmountWon.Rounded();
                ChipsToWinnerAnimated?.Invoke(newState.AmountWon, newState.AmountWon);
            }

            if (oldState.IsActive != newState.IsActive)
                IsActiveAnimated?.Invoke();
        }

        /// <summary>The animations of a step back from oldState to newState.</summary>
        public void AnimateStateSwitchToPrevious(ReplayerSeatState oldState, ReplayerSeatState newState)
        {
            if (oldState.IsFolded && !newState.IsFolded)
                FoldBackAnimated?.Invoke();

            if (newState.BetAmount < oldState.BetAmount)
            {
                bool inBB = ConfigReplayer.I.ShowBbsInsteadOfAmounts;
                if (newState.BetAmount <= 0)
                {
                    // The bet is cleared when the chips are back in the seat.
                    BetAmount = (inBB ? oldState.BetAmountInBB : oldState.BetAmount).Rounded();
                    ChipsAmount = oldState.BetAmount.Rounded();
                    ChipsBackAnimated?.Invoke();
                }
                else
                    ExtraChipsBackAnimated?.Invoke(oldState.BetAmount - newState.BetAmount, inBB ? oldState.BetAmountInBB - newState.BetAmountInBB : oldState.BetAmount - newState.BetAmount);
            }
            else if (newState.BetAmount > 0 && oldState.BetAmount <= 0 && ParentHandViewModel != null)
            {
                // Back to the street before: the bets come back from the pot.
                ChipsToPotBackAnimated?.Invoke(ParentHandViewModel.PotChipsStartPoint);
            }

            if (oldState.IsActive != newState.IsActive)
                IsActiveAnimated?.Invoke();
        }

        public void RaiseChipsToPotAnimated(Point potCenter)
        {
            if (ChipsAmount > 0)
                ChipsToPotAnimated?.Invoke(potCenter);
        }

        /// <summary>
        /// Places the seat for the replayer's size: around the table as the HUD places its seats,
        /// with the chips a third of the way to the table's middle.
        /// </summary>
        public void Arrange(Size size, ReplayerProfile replayerProfile, int tableSize)
        {
            Point origin = HudOriginsProvider.GetOrigin(SeatNmb, tableSize);
            double width = replayerProfile.SeatWidth * size.Width;
            double height = replayerProfile.SeatHeight * size.Height;
            var center = new Point(origin.X / 0.9 * size.Width, origin.Y / 0.8 * size.Height);
            center = new Point(Math.Min(Math.Max(center.X, width / 2), size.Width - width / 2), Math.Min(Math.Max(center.Y, height / 2), size.Height - height / 2));
            SeatBounds = new ReplayerRect(new Rect(center.X - width / 2, center.Y - height / 2, width, height));

            var middle = new Point(size.Width / 2, size.Height / 2);
            ChipsLeftBottomCorner = new Point(center.X + (middle.X - center.X) / 3, center.Y + (middle.Y - center.Y) / 3);

            if (_state != null)
            {
                VisibleCards = VisibleCards?.Select((x, i) => new ReplayerCardViewModel { Card = x.Card, Bounds = GetCardBounds(i, VisibleCards.Count) }).ToList();
                HiddenCards = HiddenCards?.Select((x, i) => new ReplayerCardViewModel { IsHidden = true, Bounds = GetCardBounds(i, HiddenCards.Count) }).ToList();
            }
        }

        /// <summary>The cards sit side by side over the top of the seat.</summary>
        private Rect GetCardBounds(int index, int count)
        {
            double cardWidth = SeatBounds.Width > 0 ? SeatBounds.Width / Math.Max(2, count) : 0;
            double cardHeight = cardWidth * 1.4;
            double left = SeatBounds.Left + (SeatBounds.Width - cardWidth * count) / 2 + index * cardWidth;
            return new Rect(left, SeatBounds.Top - cardHeight * 0.7, cardWidth, cardHeight);
        }
    }
}
