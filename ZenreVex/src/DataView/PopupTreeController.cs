/*
 * Sets up a UI element to open hover popups. Each constructor registers the window factory with
 * PopupTreeHelper, turns on hover tracking with the helper's hover handler, optionally sets a
 * hover delay, and hooks mouse leave. The same steps apply whether the element is a UIElement or a
 * FrameworkContentElement.
 */
using System;
using System.Windows;
using Common;
using JetBrains.Annotations;

namespace ZenreVex.DataView
{
  public class PopupTreeController
  {
    private readonly Func<Window> _getPopupWindowFunc;

    public PopupTreeController([NotNull] UIElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
    {
      PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
      Common.MouseHovering.SetEnable(el, true);
      Common.MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
      // A delay of 0 leaves the element's hover delay unset rather than setting it to zero.
      if (mouseHoverDelayMs != 0)
        Common.MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
      el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
    }

    public PopupTreeController([NotNull] FrameworkContentElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
    {
      PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
      Common.MouseHovering.SetEnable(el, true);
      Common.MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);
      if (mouseHoverDelayMs != 0)
        Common.MouseHovering.SetDelayMs(el, mouseHoverDelayMs);
      el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
    }
  }
}
