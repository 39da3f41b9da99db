using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common
{
    /// <summary>
    /// Searches of the poker clients' table windows by window class and title.
    /// </summary>
    public static partial class WinApiHelper
    {
        private delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "IsWindow")]
        private static extern bool NativeIsWindow(IntPtr hwnd);

        /// <summary>
        /// The first visible top-level window of the class (any class when className is null) whose
        /// title matches; IntPtr.Zero when there is none.
        /// </summary>
        public static IntPtr FindTable(Func<string, bool> isTitleMatch, string className)
        {
            IntPtr found = IntPtr.Zero;
            EnumWindows((hwnd, _) =>
            {
                if (IsTableWindow(hwnd, isTitleMatch, className))
                {
                    found = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return found;
        }

        /// <summary>
        /// As FindTable, but the Pacific client also shows tables as child windows of its own
        /// frames, so the children of every top-level window are searched too.
        /// </summary>
        public static IntPtr FindTablePacific(Func<string, bool> isTitleMatch, string className)
        {
            IntPtr found = FindTable(isTitleMatch, className);
            if (found != IntPtr.Zero)
                return found;

            EnumWindows((topHwnd, _) =>
            {
                EnumChildWindows(topHwnd, (hwnd, __) =>
                {
                    if (IsTableWindow(hwnd, isTitleMatch, className))
                    {
                        found = hwnd;
                        return false;
                    }
                    return true;
                }, IntPtr.Zero);
                return found == IntPtr.Zero;
            }, IntPtr.Zero);
            return found;
        }

        /// <summary>True while the handle names an existing window.</summary>
        public static bool IsWindow(IntPtr hwnd)
        {
            return hwnd != IntPtr.Zero && NativeIsWindow(hwnd);
        }

        /// <summary>The window's title; empty for a window without one.</summary>
        public static string GetWindowTitle(IntPtr hwnd)
        {
            int length = GetWindowTextLength(hwnd);
            if (length <= 0)
                return string.Empty;
            var text = new StringBuilder(length + 1);
            GetWindowText(hwnd, text, text.Capacity);
            return text.ToString();
        }

        public static string GetWindowClassName(IntPtr hwnd)
        {
            var className = new StringBuilder(256);
            GetClassName(hwnd, className, className.Capacity);
            return className.ToString();
        }

        private static bool IsTableWindow(IntPtr hwnd, Func<string, bool> isTitleMatch, string className)
        {
            if (!IsWindowVisible(hwnd))
                return false;
            if (className != null && GetWindowClassName(hwnd) != className)
                return false;
            string title = GetWindowTitle(hwnd);
            return title.Length > 0 && isTitleMatch(title);
        }
    }
}
