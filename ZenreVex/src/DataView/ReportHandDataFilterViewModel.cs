/*
 * Edits a ReportHandDataFilter through bindable properties, turning each filter field into a plain
 * value or a child view model for ranges, the preflop hand grid, the action filter and positions.
 * SetModel copies a filter into this state and GetModel copies the state back into a filter the
 * caller supplies, so the two must cover the same fields. Each RangeViewModel is given this object
 * as its observer, so a range edit reaches OnRangeChanged, which builds a fresh filter from the
 * current state and hands it to FilterChanged subscribers and then to the observer field. The
 * _skipCallbacksCauseCreated flag is raised for the length of SetModel so the rebuild itself
 * produces no notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.DataView
{
    public partial class ReportHandDataFilterViewModel : ViewModelBase<ReportHandDataFilter>, IRangeChangedObserver
    {
        #region Private fields
        /// <summary>
        /// Receives the rebuilt filter after every range change, after the FilterChanged event; the
        /// call is null-conditional, so this observer may be absent.
        /// </summary>
        private readonly IReportHandDataFilterChangedObserver _reportHandDataFilterChangedObserver;
        /// <summary>
        /// Multicast delegate behind FilterChanged; invoked with a null-conditional call, so having
        /// no subscribers is fine.
        /// </summary>
        private Action<ReportHandDataFilter> _filterChanged;
        /// <summary>
        /// True only between the first and last statements of SetModel, so any range or mode
        /// callback arriving while the child view models are being replaced is dropped instead of
        /// publishing a half-built filter.
        /// </summary>
        private bool _skipCallbacksCauseCreated;

        /// <summary>
        /// Choices offered for DistanceToFish, 0 through 3; nothing here clamps DistanceToFish to
        /// this list.
        /// </summary>
        private readonly List<int> _availableDistancesToFish = new List<int>() { 0, 1, 2, 3 };
        /// <summary>
        /// The 24 hour choices, 0 through 23, for DatePlayedHourLeft and DatePlayedHourRight.
        /// </summary>
        private readonly List<int> _availableDaytimeHours = new List<int>()
        { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23};
        private List<Rooms?> _availableRooms;
        private Rooms? _room;

        /// <summary>
        /// Each range field holds a RangeViewModel created in SetModel with this object as
        /// observer, so replacing one elsewhere without passing this would stop its edits from
        /// reaching OnRangeChanged.
        /// </summary>
        private RangeViewModel _fishCount;
        private RangeViewModel _bbAmount;

        private bool _isZoom;
        private bool _isCap;
        private bool _isRegularTable;
        private bool _isLimit;
        private bool _isPotLimit;
        private bool _isNoLimit;

        private RangeViewModel _playersInHand;
        private RangeViewModel _tableSize;
        private RangeViewModel _initialStacksize;

        /// <summary>
        /// Nullable, so besides true and false a null value is carried to and from the model
        /// unchanged.
        /// </summary>
        private bool? _wentToShowdown;
        private int? _distanceToFish;
        private RangeViewModel _fishVpip;
        private RangeViewModel _currentSessionLengthMinutes;

        /// <summary>
        /// Wraps a 169-cell bool grid of starting hands; an all-false grid stands for no preflop
        /// range.
        /// </summary>
        private PreflopRangeDialogViewModel _preflopRange;
        private bool _wonHand;
        private bool _someonePostedBlindsOutOfQueue;

        private ReportHandDataActionFilterViewModel _actionFilter;

        private PositionsDialogViewModel _positions;
        private PositionsDialogViewModel _positionsOfFirstRaiser;

        private bool _isInPositionFlop;
        private bool _isOutOfPositionFlop;

        /// <summary>
        /// The two hour bounds are copied as given; no check here keeps the left bound at or below
        /// the right one.
        /// </summary>
        private int _datePlayedHourLeft;
        private int _datePlayedHourRight;
        #endregion

        /// <summary>
        /// Explicit accessors so subscribers attach directly to _filterChanged; each notification
        /// carries a newly built filter instance.
        /// </summary>
        public event Action<ReportHandDataFilter> FilterChanged
        {
            add => _filterChanged += value;
            remove { _filterChanged -= value; }
        }

        /// <summary>
        /// Replaces every child view model rather than updating it, so bindings see new objects and
        /// any reference held to an old RangeViewModel stops being observed here.
        /// </summary>
        public override void SetModel(ReportHandDataFilter model)
        {
            _skipCallbacksCauseCreated = true;

            // Only BbAmount receives the default as a second argument; the other ranges use the
            // single-argument constructor.
            var def = ReportHandDataFilter.Default;

            // Right infinity is turned off for FishCount, PlayersInHand, TableSize and FishVpip,
            // while BbAmount, InitialStacksize and CurrentSessionLengthMinutes keep the
            // constructor's setting.
            FishCount = new RangeViewModel(model.FishCount, this) { IsRightInfinityPossible = false };
            BbAmount = new RangeViewModel(model.BbAmount, def.BbAmount, this);
            PlayersInHand = new RangeViewModel(model.PlayersInHand, this) { IsRightInfinityPossible = false };
            TableSize = new RangeViewModel(model.TableSize, this) { IsRightInfinityPossible = false };
            InitialStacksize = new RangeViewModel(model.InitialStacksize, this);

            DistanceToFish = model.DistanceToFish;
            // The model field is MaxFishVpip while the property is FishVpip; GetModel writes it
            // back to MaxFishVpip.
            FishVpip = new RangeViewModel(model.MaxFishVpip, this) { IsRightInfinityPossible = false };
            CurrentSessionLengthMinutes = new RangeViewModel(model.CurrentSessionLengthMinutes, this);

            Room = model.Room;

            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            IsRegularTable = model.IsRegularTable;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimit = model.IsNoLimit;
            WentToShowdown = model.WentToShowdown;

            WonHand = model.WonHand;
            // A missing range becomes an all-false 169-cell grid; GetModel turns an all-false grid
            // back into null, so null survives a round trip.
            PreflopRange = new PreflopRangeDialogViewModel(model.PreflopRange?.Range ?? new bool[169], null);
            SomeonePostedBlindsOutOfQueue = model.SomeonePostedBlindsOutOfQueue;

            ActionFilter = new ReportHandDataActionFilterViewModel(model.ActionFilter, true, null);
            Positions = new PositionsDialogViewModel(model.PlayerPositions);
            PositionsOfFirstRaiser = new PositionsDialogViewModel(model.PositionsOfFirstRaiser);

            IsInPositionFlop = model.IsInPositionFlop;
            IsOutOfPositionFlop = model.IsOutOfPositionFlop;

            DatePlayedHourLeft = model.DatePlayedHourLeft;
            DatePlayedHourRight = model.DatePlayedHourRight;

            // From here on, range and mode callbacks publish filters again.
            _skipCallbacksCauseCreated = false;
        }

        /// <summary>
        /// Writes into the given instance and returns that same instance, so the caller's object is
        /// mutated; filter fields not assigned below keep whatever the caller's instance already
        /// held.
        /// </summary>
        public override ReportHandDataFilter GetModel(ReportHandDataFilter model)
        {
            model.Room = Room;

            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.IsRegularTable = IsRegularTable;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.WentToShowdown = WentToShowdown;
            model.IsNoLimit = IsNoLimit;

            model.FishCount = FishCount.GetModel();
            model.BbAmount = BbAmount.GetModel();
            model.PlayersInHand = PlayersInHand.GetModel();
            model.TableSize = TableSize.GetModel();
            model.InitialStacksize = InitialStacksize.GetModel();

            model.DistanceToFish = DistanceToFish;
            model.MaxFishVpip = FishVpip.GetModel();
            model.CurrentSessionLengthMinutes = CurrentSessionLengthMinutes.GetModel();

            model.WonHand = WonHand;

            // For example, selecting one hand sets one cell true, Any returns true and a
            // PreflopRangeHoldem is stored; clearing every cell stores null, meaning no preflop
            // restriction.
            var selectedHeroCardsRange = PreflopRange.GetModel();
            var isHeroCardsRange = selectedHeroCardsRange.Any(x => x);

            model.PreflopRange = isHeroCardsRange ? new PreflopRangeHoldem(selectedHeroCardsRange) : null;
            model.SomeonePostedBlindsOutOfQueue = SomeonePostedBlindsOutOfQueue;

            model.ActionFilter = ActionFilter.GetModel();

            model.PlayerPositions = Positions.GetModel();
            model.PositionsOfFirstRaiser = PositionsOfFirstRaiser.GetModel();

            model.IsInPositionFlop = IsInPositionFlop;
            model.IsOutOfPositionFlop = IsOutOfPositionFlop;

            model.DatePlayedHourLeft = DatePlayedHourLeft;
            model.DatePlayedHourRight = DatePlayedHourRight;

            return model;
        }

        #region Public impl
        /// <summary>
        /// Returns the backing list itself, so a caller that modifies it changes the choices for
        /// every later reader.
        /// </summary>
        public List<int> AvailableDistancesToFish => _availableDistancesToFish;
        public List<int> AvailableDaytimeHours => _availableDaytimeHours;

        public List<Rooms?> AvailableRooms 
        {
            get => _availableRooms;
            set => _availableRooms = value;
        }

        /// <summary>
        /// This and the other setters raise PropertyChanged unconditionally, even when the value is
        /// unchanged, and do not by themselves publish a new filter; only OnRangeChanged does that.
        /// </summary>
        public Rooms? Room
        {
            get => _room;
            set
            {
                _room = value;
                RaisePropertyChanged(nameof(Room));
            }
        }

        public RangeViewModel FishCount
        {
            get => _fishCount;
            set
            {
                _fishCount = value;
                RaisePropertyChanged(nameof(FishCount));
            }
        }

        public RangeViewModel BbAmount
        {
            get => _bbAmount;
            set
            {
                _bbAmount = value;
                RaisePropertyChanged(nameof(BbAmount));
            }
        }

        public bool IsZoom
        {
            get => _isZoom;
            set
            {
                _isZoom = value;
                RaisePropertyChanged(nameof(IsZoom));
            }
        }
        public bool IsCap
        {
            get => _isCap;
            set
            {
                _isCap = value;
                RaisePropertyChanged(nameof(IsCap));
            }
        }
        public bool IsRegularTable
        {
            get => _isRegularTable;
            set
            {
                _isRegularTable = value;
                RaisePropertyChanged(nameof(IsRegularTable));
            }
        }
        public bool IsLimit
        {
            get => _isLimit;
            set
            {
                _isLimit = value;
                RaisePropertyChanged(nameof(IsLimit));
            }
        }
        public bool IsPotLimit
        {
            get => _isPotLimit;
            set
            {
                _isPotLimit = value;
                RaisePropertyChanged(nameof(IsPotLimit));
            }
        }
        public bool IsNoLimit
        {
            get => _isNoLimit;
            set
            {
                _isNoLimit = value;
                RaisePropertyChanged(nameof(IsNoLimit));
            }
        }
        
        public RangeViewModel PlayersInHand
        {
            get => _playersInHand;
            set
            {
                _playersInHand = value;
                RaisePropertyChanged(nameof(PlayersInHand));
            }
        }

        public RangeViewModel TableSize
        {
            get => _tableSize;
            set
            {
                _tableSize = value;
                RaisePropertyChanged(nameof(TableSize));
            }
        }

        /// <summary>
        /// Its setter raises the change with a string literal instead of nameof, so renaming the
        /// property means updating that string too.
        /// </summary>
        public RangeViewModel InitialStacksize
        {
            get => _initialStacksize;
            set
            {
                _initialStacksize = value;
                RaisePropertyChanged("InitialStacksize");
            }
        }

        public bool? WentToShowdown
        {
            get => _wentToShowdown;
            set
            {
                _wentToShowdown = value;
                RaisePropertyChanged(nameof(WentToShowdown));
            }
        }

        /// <summary>
        /// Nullable, so a null value is a valid choice alongside the entries of
        /// AvailableDistancesToFish.
        /// </summary>
        public int? DistanceToFish
        {
            get => _distanceToFish;
            set
            {
                _distanceToFish = value;
                RaisePropertyChanged(nameof(DistanceToFish));
            }
        }
        
        public RangeViewModel FishVpip
        {
            get => _fishVpip;
            set
            {
                _fishVpip = value;
                RaisePropertyChanged(nameof(FishVpip));
            }
        }

        public RangeViewModel CurrentSessionLengthMinutes
        {
            get => _currentSessionLengthMinutes;
            set
            {
                _currentSessionLengthMinutes = value;
                RaisePropertyChanged(nameof(CurrentSessionLengthMinutes));
            }
        }

        public PreflopRangeDialogViewModel PreflopRange
        {
            get => _preflopRange;
            set
            {
                _preflopRange = value;
                RaisePropertyChanged(nameof(PreflopRange));
            }
        }

        public bool WonHand
        {
            get => _wonHand;
            set
            {
                _wonHand = value;
                RaisePropertyChanged(nameof(WonHand));
            }
        }

        public bool SomeonePostedBlindsOutOfQueue
        {
            get => _someonePostedBlindsOutOfQueue;
            set
            {
                _someonePostedBlindsOutOfQueue = value;
                RaisePropertyChanged(nameof(SomeonePostedBlindsOutOfQueue));
            }
        }

        /// <summary>
        /// Holds the child view model built in SetModel; GetModel asks it for its own model rather
        /// than copying fields one by one.
        /// </summary>
        public ReportHandDataActionFilterViewModel ActionFilter
        {
            get => _actionFilter;
            set
            {
                _actionFilter = value;
                RaisePropertyChanged(nameof(ActionFilter));
            }
        }

        public PositionsDialogViewModel Positions
        {
            get => _positions;
            set
            {
                _positions = value;
                RaisePropertyChanged(nameof(Positions));
            }
        }

        public PositionsDialogViewModel PositionsOfFirstRaiser
        {
            get => _positionsOfFirstRaiser;
            set
            {
                _positionsOfFirstRaiser = value;
                RaisePropertyChanged(nameof(PositionsOfFirstRaiser));
            }
        }

        public bool IsInPositionFlop
        {
            get => _isInPositionFlop;
            set
            {
                _isInPositionFlop = value;
                RaisePropertyChanged(nameof(IsInPositionFlop));
            }
        }

        public bool IsOutOfPositionFlop
        {
            get => _isOutOfPositionFlop;
            set
            {
                _isOutOfPositionFlop = value;
                RaisePropertyChanged(nameof(IsOutOfPositionFlop));
            }
        }

        /// <summary>
        /// Lower hour bound, copied straight to and from the model's DatePlayedHourLeft.
        /// </summary>
        public int DatePlayedHourLeft
        {
            get => _datePlayedHourLeft;
            set
            {
                _datePlayedHourLeft = value;
                RaisePropertyChanged(nameof(DatePlayedHourLeft));
            }
        }

        public int DatePlayedHourRight
        {
            get => _datePlayedHourRight;
            set
            {
                _datePlayedHourRight = value;
                RaisePropertyChanged(nameof(DatePlayedHourRight));
            }
        }
        #endregion

        #region IRangeChangedObserver
        /// <summary>
        /// The range argument is ignored and may be null, as OnModeChanged passes; any range change
        /// republishes the whole filter.
        /// </summary>
        public void OnRangeChanged(Range range)
        {
            // During SetModel the child view models are still being replaced, so nothing is
            // published.
            if (_skipCallbacksCauseCreated)
            {
                return;
            }
            // GetModel is given a new filter here, so a fresh filter is built and passed to both
            // the event and the observer, and the applied one is left as it is. Listeners receive
            // the same instance.
            var model = GetModel(new ReportHandDataFilter());
            // Subscribers are notified before the observer, both with the same instance, so a
            // subscriber that mutates it changes what the observer receives.
            _filterChanged?.Invoke(model);

            _reportHandDataFilterChangedObserver?.OnReportHandDataFilterChanged(model);
        }
        #endregion

        /// <summary>
        /// Has the shape of a PropertyChangedEventHandler, so it can be subscribed to a child's
        /// PropertyChanged; any such change is republished as a filter change with a null range.
        /// </summary>
        private void OnModeChanged(object s, PropertyChangedEventArgs a)
        {
            if (!_skipCallbacksCauseCreated)
            {
                OnRangeChanged(null);
            }
        }
    }
}
