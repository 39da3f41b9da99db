using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Interop;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The window the side programs send their messages to: a message-only window named
    /// WindowName that takes WM_COPYDATA, whose dwData is the sending program (a SideSoftware
    /// value) and whose data the message text in UTF-16. Each message goes to the HUD on a worker
    /// thread as its table's sequence so far. Created on the UI thread.
    /// </summary>
    public sealed class SideSoftwareMessagesReceiver : IDisposable
    {
        public const string WindowName = "ZenreVexHudMessages";

        private const int WM_COPYDATA = 0x004A;
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private readonly DynamicMessagesCollector _collector = new DynamicMessagesCollector();
        private readonly Action<IntPtr, Rooms, DynamicMessagesSequence> _onSequence;
        private HwndSource _window;

        /// <param name="onSequence">Gets the table window, its room and the table's messages so far.</param>
        public SideSoftwareMessagesReceiver(Action<IntPtr, Rooms, DynamicMessagesSequence> onSequence)
        {
            _onSequence = onSequence;
        }

        public void Start()
        {
            if (_window != null)
                return;

            _window = new HwndSource(new HwndSourceParameters(WindowName) { ParentWindow = HWND_MESSAGE, WindowStyle = 0 });
            _window.AddHook(WndProc);
        }

        public void RemoveTable(IntPtr tableHwnd)
        {
            _collector.RemoveTable(tableHwnd);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_COPYDATA)
                return IntPtr.Zero;

            var data = Marshal.PtrToStructure<COPYDATASTRUCT>(lParam);
            int sender = data.dwData.ToInt32();
            handled = true;
            if (!Enum.IsDefined(typeof(SideSoftware), sender) || data.lpData == IntPtr.Zero)
                return IntPtr.Zero;

            OnMessage((SideSoftware)sender, Marshal.PtrToStringUni(data.lpData, data.cbData / 2));
            return new IntPtr(1);
        }

        private void OnMessage(SideSoftware sideSoftware, string message)
        {
            LogSessions.SideSoftwareMessages.LogString(sideSoftware.ToString(), message);
            DynamicMessagesSequence sequence = _collector.Add(sideSoftware, message, out IntPtr tableHwnd);
            if (sequence == null)
            {
                LogSessions.SideSoftwareMessages.LogWarning($"{sideSoftware} message without a table handle");
                return;
            }

            Rooms room = DynamicMessagesCollector.GetRoom(sideSoftware);
            // Building the hand reads the table's title and may wait for it, so it never runs on
            // the UI thread.
            Task.Run(() => _onSequence(tableHwnd, room, sequence));
        }

        public void Dispose()
        {
            _window?.RemoveHook(WndProc);
            _window?.Dispose();
            _window = null;
        }
    }
}
