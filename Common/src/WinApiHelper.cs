/*
 * Win32 interop for window geometry: native RECT and POINT layouts, the client area of a window in
 * DPI-independent screen units, and moving a window in device pixels. The structs use sequential
 * layout, so their fields must keep the order the imported functions fill in.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Common
{
    /// <summary>
    /// Values for the Win32 flag that chooses which monitor is returned when none contains the
    /// window or point.
    /// </summary>
    public enum MONITOR_DEFAULTTO : uint
    {
        MONITOR_DEFAULTTONULL = 0,
        MONITOR_DEFAULTTOPRIMARY = 1,
        MONITOR_DEFAULTTONEAREST = 2
    }

    public static partial class WinApiHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Rect ToRect()
            {
                // Turns edges into position and size without any DPI conversion, e.g. Left 10 and
                // Right 110 give width 100.
                return new Rect(Left, Top, Right - Left, Bottom - Top);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        /// <summary>
        /// SetLastError lets GetLastError read the failure code after the call returns false.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
        private static extern bool NativeMoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        public static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }

        /// <summary>The client area of a window in screen coordinates (DPI-independent), or null when the window is gone.</summary>
        public static Rect? GetClientArea(IntPtr hwnd)
        {
            if (!GetClientRect(hwnd, out var rect))
                return null;
            var origin = new POINT();
            if (!ClientToScreen(hwnd, ref origin))
                return null;
            // Width and height come from the client rectangle; everything is then divided by the
            // scale, e.g. origin (150, 75) and 300x150 at 1.5 become (100, 50, 200, 100).
            return new Rect(origin.X, origin.Y, rect.Right - rect.Left, rect.Bottom - rect.Top).InDpiPixels();
        }

        public static void MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint)
        {
            // Takes device pixels, unlike GetClientArea's result; the success flag is not passed
            // back, but a failure code can be read with GetLastError.
            NativeMoveWindow(hwnd, x, y, width, height, repaint);
        }
    }
}
