using System;
using System.Windows;
using System.Windows.Threading;

namespace Common
{
    /// <summary>
    /// Runs work on the thread of the user interface, from any thread. Without an application (no
    /// user interface) the work runs at once on the calling thread.
    /// </summary>
    public static class DispatcherHelper
    {
        private static Dispatcher UiDispatcher => Application.Current?.Dispatcher;

        /// <summary>
        /// Queues the work on the UI thread; the operation can be waited for. Null when there is
        /// no UI thread and the work has already run.
        /// </summary>
        public static DispatcherOperation Invoke(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            Dispatcher dispatcher = UiDispatcher;
            if (dispatcher == null)
            {
                action();
                return null;
            }

            return dispatcher.BeginInvoke(action, priority);
        }

        /// <summary>
        /// Runs the work at once when called on the UI thread (or when there is none) and returns
        /// null; otherwise queues it on the UI thread.
        /// </summary>
        public static DispatcherOperation InvokeIfNotSTA(Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            Dispatcher dispatcher = UiDispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return null;
            }

            return dispatcher.BeginInvoke(action, priority);
        }
    }
}
