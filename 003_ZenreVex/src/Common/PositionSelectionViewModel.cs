using System;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// One seat of the positions dialog and whether it is chosen.
    /// </summary>
    public class PositionSelectionViewModel : ObservableObject
    {
        private readonly Action _selectionChanged;
        private bool _isSelected;

        public PositionSelectionViewModel(Positions position, bool isSelected, Action selectionChanged)
        {
            Position = position;
            _isSelected = isSelected;
            _selectionChanged = selectionChanged;
        }

        public Positions Position { get; }

        public string Title => Position.ToStringRepresentation();

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                _selectionChanged();
            }
        }
    }
}
