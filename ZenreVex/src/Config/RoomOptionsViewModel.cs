using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.InfoUpdaters;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits a room's preferred seats, one per table size; the room's other options are kept.
    /// </summary>
    public class RoomOptionsViewModel : ViewModelBase<RoomOptions>
    {
        private ListViewModel<PreferedSeatOption, PreferedSeatOptionViewModel> _seatOptions;

        public RoomOptionsViewModel(RoomOptions model) : base(model)
        {
        }

        public Rooms Room => Model.Room;

        public ListViewModel<PreferedSeatOption, PreferedSeatOptionViewModel> SeatOptions
        {
            get => _seatOptions;
            set
            {
                _seatOptions = value;
                RaisePropertyChanged();
            }
        }

        public override void SetModel(RoomOptions model)
        {
            SeatOptions = new ListViewModel<PreferedSeatOption, PreferedSeatOptionViewModel>(model.SeatOptions);
        }

        public override RoomOptions GetModel(RoomOptions model)
        {
            model.SeatOptions = SeatOptions.GetModel();
            return model;
        }
    }
}
