using System.Windows;

namespace ZenreVex
{
    /// <summary>
    /// Ends the program. Work that runs in the background reads IsShuttingDown to stop early.
    /// </summary>
    public static class ApplicationHelper
    {
        private static volatile bool _isShuttingDown;

        public static bool IsShuttingDown
        {
            get => _isShuttingDown;
            internal set => _isShuttingDown = value;
        }

        public static void ShutDown()
        {
            IsShuttingDown = true;
            Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
        }
    }
}
