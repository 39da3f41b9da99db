using System;
using Common;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Logging
{
    /// <summary>
    /// Finds the window of a hand's table by what is known first: the window a live hand came
    /// from, the window its game was played at live, for a zoom hand its pool's window, and last
    /// the search of the room's windows by title.
    /// </summary>
    public class FindTableDynamic : IFindTable
    {
        private readonly FindTableHelper _findTableHelper = new FindTableHelper();

        public IntPtr FindTable(Hand hand)
        {
            if (hand.TableHwnd != IntPtr.Zero && WinApiHelper.IsWindow(hand.TableHwnd))
                return hand.TableHwnd;

            IntPtr byGame = Workflow.Get<TableByGamenumberProvider>()?.GetTable(hand.GameNumber) ?? IntPtr.Zero;
            if (byGame != IntPtr.Zero && WinApiHelper.IsWindow(byGame))
                return byGame;

            if (hand.IsZoom)
            {
                IntPtr zoomTable = Workflow.Get<ZoomTablesProvider>()?.FindZoomTable(hand) ?? IntPtr.Zero;
                if (zoomTable != IntPtr.Zero)
                    return zoomTable;
            }

            return string.IsNullOrEmpty(hand.TableName) ? IntPtr.Zero : _findTableHelper.FindTable(hand);
        }
    }
}
