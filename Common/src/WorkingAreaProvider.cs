/*
 * Finds the working area of the monitor that contains a point, through user32 MonitorFromPoint and
 * GetMonitorInfo. Points come in DPI-scaled units and are converted to device pixels for the
 * native call. The returned rect is converted back to DPI units.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Common
{
    public partial class WorkingAreaProvider
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr MonitorFromPoint(System.Drawing.Point p, MONITOR_DEFAULTTO d);

        [DllImport("user32.dll")]
        static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFOEX lpmi);

        /// <summary>
        /// The sequential layout follows the native field order, and cbSize tells GetMonitorInfo
        /// how large the struct is.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct MONITORINFOEX
        {
            public int cbSize;
            public WinApiHelper.RECT rcMonitor;
            public WinApiHelper.RECT rcWork;
            public uint dwFlags;
        }
        
        public static Rect GetMonitorAreaUnderMouse()
        {
            var mousePosition = MousePositionProvider.GetMousePositionOnScreen();
            return GetMonitorArea(mousePosition);
        }

        public static Rect GetMonitorArea(Point point)
        {
            IntPtr monitorHandle = MonitorFromPoint(new System.Drawing.Point((int)point.X.FromDpiPixelsToPixels(), (int)point.Y.FromDpiPixelsToPixels()), MONITOR_DEFAULTTO.MONITOR_DEFAULTTONULL);

            // A point off every monitor gives a zero handle, so the code falls back to the monitor
            // containing (1,1).
            if (monitorHandle == IntPtr.Zero)
            {
                monitorHandle =
                    MonitorFromPoint(new System.Drawing.Point(1, 1), MONITOR_DEFAULTTO.MONITOR_DEFAULTTONULL);
            }

            if (monitorHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("hMonitor is zero." + "Error code = " + WinApiHelper.GetLastError());
            }

            MONITORINFOEX mi = new MONITORINFOEX();
            mi.cbSize = Marshal.SizeOf(mi);
            GetMonitorInfo(monitorHandle, ref mi);
            // rcWork is the working area, which excludes taskbars, unlike the full-screen
            // rcMonitor.
            return mi.rcWork.ToRect().InDpiPixels();
        }
    }
}
