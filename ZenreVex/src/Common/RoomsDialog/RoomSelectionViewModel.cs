using System;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// One room of the rooms dialog and whether it is chosen.
    /// </summary>
    public class RoomSelectionViewModel : ObservableObject
    {
        private readonly Action _selectionChanged;
        private bool _isSelected;

        public RoomSelectionViewModel(Rooms room, bool isSelected, Action selectionChanged)
        {
            Room = room;
            _isSelected = isSelected;
            _selectionChanged = selectionChanged;
        }

        public Rooms Room { get; }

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
