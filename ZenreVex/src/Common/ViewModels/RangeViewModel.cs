using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a range from Left to Right. An edit of either end raises Changed and tells the
    /// observer. The default range is what ResetCommand restores and what a missing range is
    /// shown as. GetModel returns a new Range.
    /// </summary>
    public class RangeViewModel : ViewModelBase<Range>
    {
        private readonly Range _defaultRange;
        private readonly IRangeChangedObserver _observer;
        private double _left;
        private double _right;
        private bool _isRightInfinityPossible = true;

        public event Action<RangeViewModel> Changed;

        public RangeViewModel(Range model, Range defaultRange = null, IRangeChangedObserver observer = null)
        {
            _defaultRange = defaultRange;
            _observer = observer;
            Model = model;
            SetModel(model);
        }

        public RangeViewModel(Range model, IRangeChangedObserver observer) : this(model, null, observer)
        {
        }

        public double Left
        {
            get => _left;
            set
            {
                _left = value;
                RaisePropertyChanged(nameof(Left));
                OnChanged();
            }
        }

        public double Right
        {
            get => _right;
            set
            {
                _right = value;
                RaisePropertyChanged(nameof(Right));
                OnChanged();
            }
        }

        /// <summary>
        /// Whether the right end may be left open (infinite); counts such as players or seats
        /// always have a finite right end.
        /// </summary>
        public bool IsRightInfinityPossible
        {
            get => _isRightInfinityPossible;
            set
            {
                _isRightInfinityPossible = value;
                RaisePropertyChanged(nameof(IsRightInfinityPossible));
            }
        }

        public ICommand ResetCommand => new RelayCommand(() => SetModel(_defaultRange), () => _defaultRange != null);

        public override void SetModel(Range model)
        {
            var range = model ?? _defaultRange ?? Range.ZeroToInf;
            Left = range.Left;
            Right = range.Right;
        }

        public override Range GetModel(Range model)
        {
            return new Range(Left, Right);
        }

        private void OnChanged()
        {
            Changed?.Invoke(this);
            _observer?.OnRangeChanged(GetModel());
        }
    }
}
