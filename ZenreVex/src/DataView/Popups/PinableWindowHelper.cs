using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A pinned popup stays open: the popup trees do not close it when the mouse leaves, only the
    /// user does.
    /// </summary>
    public static class PinableWindowHelper
    {
        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.RegisterAttached(
            "IsPinned", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        /// <summary>A window that can be pinned by the user (a popup).</summary>
        public static readonly DependencyProperty IsPinableProperty = DependencyProperty.RegisterAttached(
            "IsPinable", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        public static bool GetIsPinned(Window wnd) => (bool)wnd.GetValue(IsPinnedProperty);

        public static void SetIsPinned(Window wnd, bool value) => wnd.SetValue(IsPinnedProperty, value);

        public static bool GetIsPinable(Window wnd) => (bool)wnd.GetValue(IsPinableProperty);

        public static void SetIsPinable(Window wnd, bool value) => wnd.SetValue(IsPinableProperty, value);

        /// <summary>
        /// Pins the window when it is a pinable popup (e.g. when the user expands something in
        /// it, so it does not vanish under the mouse).
        /// </summary>
        public static void PinIfPinable(this Window wnd)
        {
            if (wnd != null && GetIsPinable(wnd))
                SetIsPinned(wnd, true);
        }
    }
}
