using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Common;
using Common.Hooks;

namespace HudBase
{
    /// <summary>
    /// Puts the HUD's overlay windows over the poker client's table windows and tells when a table
    /// window moves, changes its size or closes. An overlay is a borderless, transparent window
    /// owned by the table window, so it stays above the table, hides with it and never takes the
    /// focus from it. Events are raised for every table; listeners keep those of their own table.
    /// Everything here runs on the UI thread.
    /// </summary>
    public class HudBaseController
    {
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>A table window moved; its size is the same.</summary>
        public static event Action<IntPtr> WindowMoved;

        /// <summary>A table window changed its size.</summary>
        public static event Action<IntPtr> WindowSizeChanged;

        /// <summary>A table window was closed.</summary>
        public static event Action<IntPtr> WindowClosed;

        /// <summary>One hook per poker client process, shared by the tables of that process.</summary>
        private static readonly Dictionary<IntPtr, WinEventHook> HooksByTable = new Dictionary<IntPtr, WinEventHook>();

        /// <summary>The last known client area of each table, to tell a move from a resize.</summary>
        private static readonly Dictionary<IntPtr, Rect> TableAreas = new Dictionary<IntPtr, Rect>();

        /// <summary>
        /// Shows content in an overlay window over the table, at area (screen, DPI-independent
        /// units). The gaps are the room the HUD has around the table's client area, inside area.
        /// An overlay that may be activated takes the focus when clicked; the HUD's never does.
        /// Null when the table window is gone.
        /// </summary>
        public static HwndSource ShowHudBaseOnWindow(IntPtr tableHwnd, Grid content, Rect area, double scaledGapX, double scaledGapY,
            bool canActivate)
        {
            if (!WinApiHelper.IsWindow(tableHwnd))
                return null;

            var parameters = new HwndSourceParameters("HudBase")
            {
                ParentWindow = tableHwnd,
                WindowStyle = WS_POPUP | WS_VISIBLE,
                ExtendedWindowStyle = WS_EX_TOOLWINDOW | (canActivate ? 0 : WS_EX_NOACTIVATE),
                PositionX = ((int)area.Left).FromDpiPixelsToPixels(),
                PositionY = ((int)area.Top).FromDpiPixelsToPixels(),
                Width = ((int)area.Width).FromDpiPixelsToPixels(),
                Height = ((int)area.Height).FromDpiPixelsToPixels(),
                // Transparent where nothing is drawn, so the table under it stays visible and
                // clickable.
                UsesPerPixelOpacity = true,
            };

            var source = new HwndSource(parameters)
            {
                RootVisual = content,
                SizeToContent = SizeToContent.Manual,
            };
            if (source.CompositionTarget != null)
                source.CompositionTarget.BackgroundColor = Colors.Transparent;
            content.HorizontalAlignment = HorizontalAlignment.Left;
            content.VerticalAlignment = VerticalAlignment.Top;

            // The table's client area the HUD was laid out for lies inside the overlay by the gaps;
            // a later location event that finds another size is a resize.
            TableAreas[tableHwnd] = new Rect(area.Left + scaledGapX, area.Top + scaledGapY,
                Math.Max(0, area.Width - 2 * scaledGapX), Math.Max(0, area.Height - 2 * scaledGapY));
            Hook(tableHwnd);
            return source;
        }

        /// <summary>
        /// Hooks the process of the table once; later tables of the same process use the same hook.
        /// </summary>
        private static void Hook(IntPtr tableHwnd)
        {
            if (HooksByTable.ContainsKey(tableHwnd))
                return;

            WinEventHook processHook = HooksByTable.Values.FirstOrDefault(x => x.IsHooked && IsSameProcess(x, tableHwnd));
            if (processHook == null)
            {
                processHook = new WinEventHook(tableHwnd);
                processHook.WindowLocationChanged += OnWindowLocationChanged;
                processHook.WindowDestroyed += OnWindowDestroyed;
                ProcessesOfHooks[processHook] = GetProcessId(tableHwnd);
            }

            HooksByTable[tableHwnd] = processHook;
        }

        private static readonly Dictionary<WinEventHook, uint> ProcessesOfHooks = new Dictionary<WinEventHook, uint>();

        private static bool IsSameProcess(WinEventHook hook, IntPtr hwnd)
        {
            return ProcessesOfHooks.TryGetValue(hook, out uint processId) && processId == GetProcessId(hwnd);
        }

        private static uint GetProcessId(IntPtr hwnd)
        {
            GetWindowThreadProcessId(hwnd, out uint processId);
            return processId;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        private static void OnWindowLocationChanged(IntPtr hwnd)
        {
            if (!TableAreas.TryGetValue(hwnd, out Rect oldArea))
                return;

            Rect? newArea = WinApiHelper.GetClientArea(hwnd);
            if (newArea == null)
                return;

            TableAreas[hwnd] = newArea.Value;
            if (newArea.Value.Size != oldArea.Size)
                WindowSizeChanged?.Invoke(hwnd);
            else if (newArea.Value.TopLeft != oldArea.TopLeft)
                WindowMoved?.Invoke(hwnd);
        }

        private static void OnWindowDestroyed(IntPtr hwnd)
        {
            if (!HooksByTable.TryGetValue(hwnd, out WinEventHook hook))
                return;

            HooksByTable.Remove(hwnd);
            TableAreas.Remove(hwnd);
            // The process's hook goes when its last table has closed.
            if (!HooksByTable.ContainsValue(hook))
            {
                hook.WindowLocationChanged -= OnWindowLocationChanged;
                hook.WindowDestroyed -= OnWindowDestroyed;
                ProcessesOfHooks.Remove(hook);
                hook.Dispose();
            }

            WindowClosed?.Invoke(hwnd);
        }
    }
}
