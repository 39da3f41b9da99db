using System.Windows;
using ZenreVex.Hud.Helpers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Where the HUD's panels of a seat go: the seat's origin on the table (HudOriginsProvider), in
    /// the HUD's prescaled client area, turned by the user's preferred seat, plus the panel's own
    /// place from the profile and the user's offset.
    /// </summary>
    public static class HudSeatLayout
    {
        /// <summary>
        /// The seat the HUD draws a player at. With a preferred seat the table is turned so that
        /// the given player sits there (as the poker clients do); otherwise every player keeps his
        /// seat.
        /// </summary>
        public static int GetHudSeat(int seatNmb, int tableSize, int? playerOnPreferedSeatNmb, int? preferedSeat)
        {
            if (playerOnPreferedSeatNmb == null || preferedSeat == null)
                return seatNmb;
            return SeatNmbHelper.Offset(seatNmb, tableSize, playerOnPreferedSeatNmb.Value - preferedSeat.Value);
        }

        /// <summary>The seat's origin in the HUD's own units: the client area's corner plus the relative origin.</summary>
        public static Point GetSeatOrigin(int hudSeat, int tableSize, Rect prescaledClientArea, Rect prescaledArea)
        {
            Point relative = HudOriginsProvider.GetOrigin(hudSeat, tableSize);
            return new Point(prescaledClientArea.Left - prescaledArea.Left + relative.X * prescaledClientArea.Width,
                prescaledClientArea.Top - prescaledArea.Top + relative.Y * prescaledClientArea.Height);
        }

        /// <summary>
        /// A panel's place: the seat origin, its offset in the profile and the user's offset, given
        /// in parts of the client area.
        /// </summary>
        public static Point GetPanelPosition(Point seatOrigin, Rect itemBounds, Point userDelta, Size clientAreaSize)
        {
            // An item without bounds (Rect.Empty, at infinity) stands at the origin itself.
            double x = double.IsInfinity(itemBounds.X) ? 0 : itemBounds.X;
            double y = double.IsInfinity(itemBounds.Y) ? 0 : itemBounds.Y;
            return new Point(seatOrigin.X + x + userDelta.X * clientAreaSize.Width, seatOrigin.Y + y + userDelta.Y * clientAreaSize.Height);
        }
    }
}
