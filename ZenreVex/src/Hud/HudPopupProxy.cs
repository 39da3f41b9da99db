using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A HUD profile made ready for drawing: the page whose items are placed at every seat and the
    /// filters those items show. Made once per profile and shared by all tables.
    /// </summary>
    public class HudPopupProxy
    {
        public int ProfileId { get; set; }
        public Popup Popup { get; set; }

        /// <summary>The page shown at each seat: the profile's first page; null for an empty profile.</summary>
        public StatPage SeatPage { get; set; }

        /// <summary>The filters the profile's items show, whose statistics the HUD reads.</summary>
        public HashSet<int> FilterIds { get; set; } = new HashSet<int>();
    }
}
