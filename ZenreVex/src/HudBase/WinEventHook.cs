using System;
using System.Runtime.InteropServices;

namespace Common.Hooks
{
    /// <summary>
    /// Listens to the system's window events (SetWinEventHook) of one process: a window moved or
    /// resized, or destroyed. The hook is out of context, so its callbacks arrive through the message
    /// loop of the thread that set it, which must be a thread with a dispatcher (the UI thread).
    /// </summary>
    public sealed class WinEventHook : IDisposable
    {
        private const uint EVENT_OBJECT_DESTROY = 0x8001;
        private const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B;
        private const uint WINEVENT_OUTOFCONTEXT = 0x0000;
        private const int OBJID_WINDOW = 0;
        private const int CHILDID_SELF = 0;

        private delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild,
            uint dwEventThread, uint dwmsEventTime);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc,
            uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        // Kept in a field: the system calls it for as long as the hook lives, so the garbage
        // collector must not take it.
        private readonly WinEventDelegate _callback;
        private IntPtr _hook;

        /// <summary>A window of the process moved or changed its size.</summary>
        public event Action<IntPtr> WindowLocationChanged;

        /// <summary>A window of the process was destroyed.</summary>
        public event Action<IntPtr> WindowDestroyed;

        /// <summary>
        /// Hooks the events of the process that owns the window; the hook is not set when the
        /// window is gone.
        /// </summary>
        public WinEventHook(IntPtr windowOfProcess)
        {
            _callback = OnWinEvent;
            GetWindowThreadProcessId(windowOfProcess, out uint processId);
            if (processId != 0)
            {
                // The program's own process is not skipped: the replayer's HUD sits over its own window.
                _hook = SetWinEventHook(EVENT_OBJECT_DESTROY, EVENT_OBJECT_LOCATIONCHANGE, IntPtr.Zero, _callback, processId, 0,
                    WINEVENT_OUTOFCONTEXT);
            }
        }

        public bool IsHooked => _hook != IntPtr.Zero;

        private void OnWinEvent(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread,
            uint dwmsEventTime)
        {
            // Only the windows themselves count, not their carets, scroll bars or other parts.
            if (idObject != OBJID_WINDOW || idChild != CHILDID_SELF || hwnd == IntPtr.Zero)
                return;

            if (eventType == EVENT_OBJECT_LOCATIONCHANGE)
                WindowLocationChanged?.Invoke(hwnd);
            else if (eventType == EVENT_OBJECT_DESTROY)
                WindowDestroyed?.Invoke(hwnd);
        }

        public void Dispose()
        {
            if (_hook != IntPtr.Zero)
            {
                UnhookWinEvent(_hook);
                _hook = IntPtr.Zero;
            }
        }
    }
}
