using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The trees of hover popups: an element (a stat, a diagram cell) opens a popup, whose own
    /// elements open child popups, and so on. All popups of one tree share its Guid. Moving the
    /// mouse away from a tree closes it, except the popups the user pinned.
    /// </summary>
    public static class PopupTreeHelper
    {
        private static readonly Dictionary<Guid, List<Window>> Trees = new Dictionary<Guid, List<Window>>();

        public static readonly DependencyProperty GuidProperty = DependencyProperty.RegisterAttached(
            "Guid", typeof(Guid), typeof(PopupTreeHelper), new PropertyMetadata(Guid.Empty));

        public static readonly DependencyProperty ParentElementProperty = DependencyProperty.RegisterAttached(
            "ParentElement", typeof(object), typeof(PopupTreeHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty ParentDrawnElementProperty = DependencyProperty.RegisterAttached(
            "ParentDrawnElement", typeof(object), typeof(PopupTreeHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty ChildPopupWindowsProperty = DependencyProperty.RegisterAttached(
            "ChildPopupWindows", typeof(List<Window>), typeof(PopupTreeHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty CreatePopupFuncProperty = DependencyProperty.RegisterAttached(
            "CreatePopupFunc", typeof(Func<Window>), typeof(PopupTreeHelper), new PropertyMetadata(null));

        public static readonly DependencyProperty PinChildPopupsProperty = DependencyProperty.RegisterAttached(
            "PinChildPopups", typeof(bool), typeof(PopupTreeHelper), new PropertyMetadata(false));

        /// <summary>Opens the element's popup when the mouse rests on it (see MouseHovering).</summary>
        public static RoutedEventHandler OnMouseHovered => MouseHovered;

        /// <summary>Closes the element's popups when the mouse leaves it for anything but them.</summary>
        public static MouseEventHandler OnMousLeaveRootElement => MouseLeftRootElement;

        public static void SetCreatePopupFunc(DependencyObject el, Func<Window> getPopupWindowFunc) => el.SetValue(CreatePopupFuncProperty, getPopupWindowFunc);

        public static Func<Window> GetCreatePopupFunc(DependencyObject el) => (Func<Window>)el.GetValue(CreatePopupFuncProperty);

        public static void SetPinChildPopups(Window wnd, bool value) => wnd.SetValue(PinChildPopupsProperty, value);

        /// <summary>
        /// Puts the popup into the tree of the root element (a new tree when the root has none).
        /// </summary>
        public static void SetGuid(DependencyObject root, Window popup)
        {
            var guid = (Guid)root.GetValue(GuidProperty);
            if (guid == Guid.Empty)
            {
                guid = (root as DependencyObject)?.FindParentWindow() is Window rootWindow && (Guid)rootWindow.GetValue(GuidProperty) != Guid.Empty
                    ? (Guid)rootWindow.GetValue(GuidProperty)
                    : Guid.NewGuid();
                root.SetValue(GuidProperty, guid);
            }

            popup.SetValue(GuidProperty, guid);
            lock (Trees)
            {
                if (!Trees.TryGetValue(guid, out var windows))
                    Trees[guid] = windows = new List<Window>();
                windows.Add(popup);
            }
            popup.Closed += (s, e) => RemoveFromTree(guid, popup);
        }

        public static Guid GetGuid(Window popup) => (Guid)popup.GetValue(GuidProperty);

        public static void SetParentElement(Window popup, object parent) => popup.SetValue(ParentElementProperty, parent);

        public static object GetParentElement(Window popup) => popup.GetValue(ParentElementProperty);

        public static void SetParentDrawnElement(Window popup, object drawnElement) => popup.SetValue(ParentDrawnElementProperty, drawnElement);

        public static object GetParentDrawnElement(Window popup) => popup.GetValue(ParentDrawnElementProperty);

        /// <summary>
        /// Records the popup as a child of the element or window, so closing the children of that
        /// one closes it.
        /// </summary>
        public static void SetChildPopupWindow(DependencyObject parent, Window popup)
        {
            var children = (List<Window>)parent.GetValue(ChildPopupWindowsProperty);
            if (children == null)
                parent.SetValue(ChildPopupWindowsProperty, children = new List<Window>());

            children.Add(popup);
            popup.Closed += (s, e) => children.Remove(popup);

            if (parent is Window parentWindow && (bool)parentWindow.GetValue(PinChildPopupsProperty))
                PinableWindowHelper.SetIsPinned(popup, true);
        }

        /// <summary>
        /// Closes the unpinned child popups of the window, and theirs.
        /// </summary>
        public static void CloseAllChildPopups(Window parentWindow)
        {
            CloseChildren(parentWindow);
        }

        /// <summary>
        /// Closes the unpinned child popups of the element and of the window it is in.
        /// </summary>
        public static void CloseAllChildPopupsOfParentWindow(DependencyObject element)
        {
            CloseChildren(element);
            var window = element.FindParentWindow();
            if (window != null)
                CloseChildren(window);
        }

        /// <summary>
        /// Closes every unpinned popup of the tree.
        /// </summary>
        public static void ClosePopupsTree(Guid guid)
        {
            List<Window> windows;
            lock (Trees)
            {
                if (!Trees.TryGetValue(guid, out windows))
                    return;
                windows = windows.ToList();
            }

            foreach (var window in windows.Where(x => !PinableWindowHelper.GetIsPinned(x)))
                window.Close();
        }

        private static void CloseChildren(DependencyObject parent)
        {
            var children = (List<Window>)parent.GetValue(ChildPopupWindowsProperty);
            if (children == null)
                return;

            foreach (var child in children.ToList())
            {
                CloseChildren(child);
                if (!PinableWindowHelper.GetIsPinned(child))
                    child.Close();
            }
        }

        private static void RemoveFromTree(Guid guid, Window popup)
        {
            lock (Trees)
            {
                if (!Trees.TryGetValue(guid, out var windows))
                    return;
                windows.Remove(popup);
                if (windows.Count == 0)
                    Trees.Remove(guid);
            }
        }

        private static void MouseHovered(object sender, RoutedEventArgs e)
        {
            var element = (DependencyObject)sender;
            var createPopup = GetCreatePopupFunc(element);
            if (createPopup == null)
                return;

            CloseAllChildPopupsOfParentWindow(element);

            var popup = createPopup();
            if (popup == null)
                return;

            SetGuid(element, popup);
            SetParentElement(popup, element);
            SetChildPopupWindow(element, popup);
            var parentWindow = element.FindParentWindow();
            if (parentWindow != null)
                SetChildPopupWindow(parentWindow, popup);

            popup.MouseLeave += PopupMouseLeft;
            popup.Show();
        }

        private static void MouseLeftRootElement(object sender, MouseEventArgs e)
        {
            var element = (DependencyObject)sender;
            if (IsMouseOverChildPopup(element))
                return;

            CloseChildren(element);
        }

        /// <summary>
        /// Leaving a popup for its own element or one of its children keeps it; leaving it for
        /// anything else closes its tree.
        /// </summary>
        private static void PopupMouseLeft(object sender, MouseEventArgs e)
        {
            var popup = (Window)sender;
            var over = Mouse.DirectlyOver as DependencyObject;
            if (over == null)
            {
                ClosePopupsTree(GetGuid(popup));
                return;
            }

            if (Equals(over, GetParentElement(popup)) || over.FindParent(x => Equals(x, GetParentElement(popup))) != null)
                return;

            var overWindow = over.FindParentWindow();
            if (overWindow != null && GetGuid(overWindow) == GetGuid(popup))
                CloseAllChildPopups(overWindow);
            else
                ClosePopupsTree(GetGuid(popup));
        }

        private static bool IsMouseOverChildPopup(DependencyObject element)
        {
            var children = (List<Window>)element.GetValue(ChildPopupWindowsProperty);
            return children != null && children.Any(x => x.IsMouseOver);
        }
    }
}
