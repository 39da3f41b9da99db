using System;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Logging
{
    /// <summary>
    /// Finds the window of a fast-fold (zoom) hand. A zoom hand history names the player pool, not
    /// a table, and the pool's window title starts with the pool's name and says it is a zoom
    /// table, so the window is found by those.
    /// </summary>
    public class ZoomTablesProvider
    {
        public IntPtr FindZoomTable(Hand hand)
        {
            if (!hand.IsZoom || string.IsNullOrEmpty(hand.TableName))
                return IntPtr.Zero;

            return WinApiHelper.FindTable(title => IsZoomTitleOf(title, hand.TableName), hand.Room.GetClassName());
        }

        public static bool IsZoomTitleOf(string title, string poolName)
        {
            return title.StartsWith(poolName, StringComparison.Ordinal) && title.IndexOf("Zoom", StringComparison.OrdinalIgnoreCase) != -1;
        }
    }
}
