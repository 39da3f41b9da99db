using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// Chooses rooms among all rooms: the model is the chosen rooms, and WasSelectionChanged tells
    /// whether the user changed the choice since it was set.
    /// </summary>
    public class RoomsDialogViewModel : ViewModelBase<List<Rooms>>
    {
        private List<RoomSelectionViewModel> _rooms;
        private bool _wasSelectionChanged;

        public RoomsDialogViewModel(List<Rooms> selectedRooms, bool setModel = true, object parent = null)
            : base(selectedRooms, setModel, parent)
        {
        }

        public List<RoomSelectionViewModel> Rooms
        {
            get => _rooms;
            private set
            {
                _rooms = value;
                RaisePropertyChanged(nameof(Rooms));
            }
        }

        public bool WasSelectionChanged
        {
            get => _wasSelectionChanged;
            private set
            {
                _wasSelectionChanged = value;
                RaisePropertyChanged(nameof(WasSelectionChanged));
            }
        }

        public override void SetModel(List<Rooms> model)
        {
            Rooms = RoomsHelper.AllRooms
                .Select(x => new RoomSelectionViewModel(x, model != null && model.Contains(x), () => WasSelectionChanged = true))
                .ToList();
            WasSelectionChanged = false;
        }

        public override List<Rooms> GetModel(List<Rooms> model)
        {
            return Rooms.Where(x => x.IsSelected).Select(x => x.Room).ToList();
        }
    }
}
