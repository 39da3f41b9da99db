using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// How popup windows react to the mouse: closing or pinning on a click (a click that moved
    /// the window is not one), pinning once moved, closing after a note is written.
    /// </summary>
    public static class WindowAttachedProperties
    {
        public static readonly DependencyProperty CloseAfterNoteProperty = DependencyProperty.RegisterAttached(
            "CloseAfterNote", typeof(bool), typeof(WindowAttachedProperties), new PropertyMetadata(false));

        public static bool GetCloseAfterNote(Window wnd) => (bool)wnd.GetValue(CloseAfterNoteProperty);

        public static void SetCloseAfterNote(Window wnd, bool value) => wnd.SetValue(CloseAfterNoteProperty, value);

        /// <summary>
        /// Runs the collection once the window is closed, so the memory of its views is given back.
        /// </summary>
        public static T ToForceGCOnClosed<T>(this T window, System.Action collect) where T : Window
        {
            window.Closed += (s, e) => collect();
            return window;
        }

        /// <summary>
        /// The window closes once a note is written from it.
        /// </summary>
        public static T ToCloseAfterNote<T>(this T wnd) where T : Window
        {
            SetCloseAfterNote(wnd, true);
            return wnd;
        }

        /// <summary>
        /// A left click closes the window; a window that pins on a click is pinned by its first
        /// click and closed by a later one.
        /// </summary>
        public static T ToCloseOnLeftClick<T>(this T wnd, bool value = true) where T : Window
        {
            return wnd.ToCloseOnLeftClick(value, null);
        }

        /// <summary>
        /// As ToCloseOnLeftClick; the window closes only while canClose allows it (null: always).
        /// </summary>
        public static T ToCloseOnLeftClick<T>(this T wnd, bool value, System.Func<bool> canClose) where T : Window
        {
            if (value)
                AfterMoving(wnd, () => CloseOnClick(wnd, UIElement.MouseLeftButtonDownEvent, UIElement.MouseLeftButtonUpEvent, canClose));
            return wnd;
        }

        public static T ToCloseOnRightClick<T>(this T wnd, bool value = true) where T : Window
        {
            if (value)
                AfterMoving(wnd, () => CloseOnClick(wnd, UIElement.MouseRightButtonDownEvent, UIElement.MouseRightButtonUpEvent, null));
            return wnd;
        }

        /// <summary>
        /// The window can be pinned; a click pins it (and, with pinFuturePopups, the popups opened
        /// from it are pinned as they open).
        /// </summary>
        public static T ToPinOnMouseClick<T>(this T wnd, bool pinFuturePopups = true) where T : Window
        {
            PinableWindowHelper.SetIsPinable(wnd, true);
            wnd.PreviewMouseLeftButtonUp += (s, e) => PinOnClick(wnd, e);
            if (pinFuturePopups)
                PopupTreeHelper.SetPinChildPopups(wnd, true);
            return wnd;
        }

        public static T SetPinOnLeftClick<T>(this T wnd) where T : Window
        {
            PinableWindowHelper.SetIsPinable(wnd, true);
            wnd.PreviewMouseLeftButtonUp += (s, e) => PinOnClick(wnd, e);
            return wnd;
        }

        public static T ToPinOnRightClick<T>(this T wnd) where T : Window
        {
            PinableWindowHelper.SetIsPinable(wnd, true);
            wnd.PreviewMouseRightButtonUp += (s, e) => PinOnClick(wnd, e);
            return wnd;
        }

        /// <summary>
        /// A window the user moved stays open.
        /// </summary>
        public static T ToPinOnMoved<T>(this T wnd, bool value = true) where T : Window
        {
            if (value)
            {
                PinableWindowHelper.SetIsPinable(wnd, true);
                MovingHelper.AddMovedHandler(wnd, (s, e) => PinableWindowHelper.SetIsPinned(wnd, true));
            }
            return wnd;
        }

        /// <summary>
        /// Adds a click handler once the window is loaded, after the release handler that
        /// MovingHelper adds then, so the release of a drag comes to it already handled.
        /// </summary>
        internal static void AfterMoving(Window wnd, System.Action addHandler)
        {
            wnd.Loaded += (s, e) => addHandler();
        }

        private static void PinOnClick(Window wnd, MouseButtonEventArgs e)
        {
            if (e.Handled || PinableWindowHelper.GetIsPinned(wnd))
                return;

            PinableWindowHelper.SetIsPinned(wnd, true);
            e.Handled = true;
        }

        /// <summary>
        /// A click on the window itself or on content that takes no clicks: a press that a tab, a
        /// button or a text box took doesn't close the window, nor does the release of a drag,
        /// which MovingHelper marks handled.
        /// </summary>
        private static void CloseOnClick(Window wnd, RoutedEvent down, RoutedEvent up, System.Func<bool> canClose)
        {
            bool pressed = false;
            wnd.AddHandler(down, new MouseButtonEventHandler((s, e) => pressed = true));
            wnd.AddHandler(up, new MouseButtonEventHandler((s, e) =>
            {
                bool click = pressed;
                pressed = false;
                if (!click || e.Handled || (canClose != null && !canClose()))
                    return;

                e.Handled = true;
                wnd.Close();
            }));
        }
    }
}
