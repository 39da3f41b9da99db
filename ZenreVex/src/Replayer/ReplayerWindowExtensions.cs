/*
 * Sets Topmost and returns the same window, so the call chains after construction.
 */
using System.Windows;

namespace ZenreVex.Replayer
{
    public static class ReplayerWindowExtensions
    {
        public static T TopMost<T>(this T window, bool topMost) where T : Window
        {
            window.Topmost = topMost;
            return window;
        }
    }
}
