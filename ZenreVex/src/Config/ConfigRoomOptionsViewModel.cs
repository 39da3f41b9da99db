using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// The room options page: every room with its preferred seats; only the rooms left with any
    /// are saved.
    /// </summary>
    public class ConfigRoomOptionsViewModel : ConfigViewModelBase<ConfigRoomOptions>
    {
        private List<RoomOptionsViewModel> _rooms;

        public ConfigRoomOptionsViewModel(ConfigRoomOptions model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public List<RoomOptionsViewModel> Rooms
        {
            get => _rooms;
            set
            {
                _rooms = value;
                RaisePropertyChanged();
            }
        }

        public override void SetModel(ConfigRoomOptions model)
        {
            Rooms = RoomsHelper.AllRooms
                .Select(room => new RoomOptionsViewModel(model.Options.FirstOrDefault(x => x.Room == room) ?? new RoomOptions { Room = room }))
                .ToList();
        }

        public override ConfigRoomOptions GetModel(ConfigRoomOptions model)
        {
            model.Options = Rooms.Select(x => x.GetModel()).Where(x => x.SeatOptions.Count > 0).ToList();
            return model;
        }
    }
}
