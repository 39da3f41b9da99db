using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class ReportHandDataFilterViewModel
    {
        /// <summary>
        /// The editor of the model; each edit of a range or of a flag publishes the edited filter
        /// to FilterChanged and to the observer (which may be null).
        /// </summary>
        public ReportHandDataFilterViewModel(ReportHandDataFilter model, IReportHandDataFilterChangedObserver observer) : base(model, true, null)
        {
            _reportHandDataFilterChangedObserver = observer;

            // Null stands for "any room", listed first.
            _availableRooms = new List<Rooms?> { null };
            _availableRooms.AddRange(EnumHelper.GetValues<Rooms>().Where(x => x != Rooms.Unrecognized).Select(x => (Rooms?)x));

            PropertyChanged += OnModeChanged;
        }
    }
}
