/*
 * Exposes HudMovingHelper's operations as extension methods on WPF elements, so a caller can write
 * el.ShiftToVisibleArea(tableArea). Each method passes its arguments through unchanged and returns
 * the helper's result, holding no state of its own.
 */
using System.Windows;
using Common;

namespace ZenreVex.Hud.Helpers
{
    /// <summary>
    /// HudMovingHelper's moves of HUD elements, called on the elements.
    /// </summary>
    public static class HudMovingExtensions
    {
        public static void BindToMovingEvents(this UIElement el, MovingHelper.MovedEventHandler handler)
        {
            HudMovingHelper.BindToMovingEvents(el, handler);
        }

        public static bool IsOutParentGrid(this FrameworkElement el)
        {
            return HudMovingHelper.IsOutParentGrid(el);
        }

        public static Point ShiftToVisibleArea(this FrameworkElement el, Rect tableArea)
        {
            return HudMovingHelper.ShiftToVisibleArea(el, tableArea);
        }

        public static void ShiftByRelativeDelta(this FrameworkElement el, Rect tableArea, Point delta)
        {
            HudMovingHelper.ShiftByRelativeDelta(el, tableArea, delta);
        }
    }
}
