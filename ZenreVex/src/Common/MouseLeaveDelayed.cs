using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.Common
{
    /// <summary>
    /// Calls a handler when the mouse has left an element and not come back within the delay
    /// (as long as hovering takes, MouseHovering.DefaultDelayMs), so that a short way out and back
    /// in, or into a child popup, does not count as leaving.
    /// </summary>
    public static class MouseLeaveDelayed
    {
        public static void AddMouseLeaveDelayedHandler(UIElement element, Action<object, MouseEventArgs> handler)
        {
            MouseEventArgs lastLeave = null;
            DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Normal, element.Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(MouseHovering.DefaultDelayMs)
            };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                if (!element.IsMouseOver)
                    handler(element, lastLeave);
            };
            element.MouseLeave += (s, e) =>
            {
                lastLeave = e;
                timer.Stop();
                timer.Start();
            };
            element.MouseEnter += (s, e) => timer.Stop();
        }
    }
}
