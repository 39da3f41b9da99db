using Common;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Hud.Helpers
{
    public class HudMovingHelper
    {
        /// <summary>
        /// Lets the element be dragged by its own Margin with either mouse button, and only while
        /// the HUD is unlocked.
        /// </summary>
        public static void BindToMovingEvents(UIElement el, MovingHelper.MovedEventHandler handler)
        {
            MovingHelper.AddMovedHandler(el, handler);
            MovingHelper.SetEnabled(el, true);

            MovingHelper.SetMoveByLeftMouse(el, true);
            MovingHelper.SetMoveByRightMouse(el, true);
            MovingHelper.SetContainerType(el, MovingHelper.ContainerTypes.Grid);
            // The lambda reads the lock flag each time it is called rather than keeping the value
            // from bind time.
            MovingHelper.SetCondition(el, () => !Config.ConfigHudGeneral.I.IsHudLocked);
            MovingHelper.SetPublishBoolEventContinuosly(el, true);
        }

        /// <summary>
        /// Converts delta size from physical to relative
        /// </summary>
        /// <param name="tableArea">Determines table area (size)</param>
        /// <param name="delta">Delta size in physical</param>
        public static Point GetDeltaRelativeSize(System.Windows.Rect tableArea, Point delta)
        {
            // Example: a 50 px delta on a 1000 px wide table gives 0.05.
            return new Point
            (
                    delta.X / tableArea.Width,
                    delta.Y / tableArea.Height
            );
        }

        /// <summary>
        /// Returns true if the element was placed (by margin) outside grid parent.
        /// </summary>
        public static bool IsOutParentGrid(FrameworkElement el)
        {
            // Both the bounds and the check use the nearest Grid ancestor, so an element without
            // one throws.
            Grid parentGrid = el.FindParent<Grid>();
            if (parentGrid == null)
                throw new InvalidOperationException("Parent grid can't be null");

            Thickness margin = el.Margin;
            if (margin.Left < 0)
                return true;
            else if (margin.Top < 0)
                return true;

            margin = el.Margin;
            // The -1 allows the last pixel to sit exactly on the edge: parent 100, width 20, left
            // 81 gives 100, still inside.
            if (margin.Left + el.ActualWidth - 1 > parentGrid.ActualWidth)
                return true;

            else if (margin.Top + el.ActualHeight - 1 > parentGrid.ActualHeight)
                return true;

            return false;
        }

        /// <summary>
        /// Shifts element by minimum needed pixels to set it in visible area
        /// </summary>
        /// <returns>Delta, relative shifted position (delta actual position will be always + 1 based)</returns>
        public static Point ShiftToVisibleArea(FrameworkElement el, Rect tableArea)
        {
            Grid parentGrid = el.FindParent<Grid>();
            if (parentGrid == null)
                throw new InvalidOperationException("Parent grid can't be null");

            Thickness startMargin = el.Margin;
            
            // Clamps to 0 on the left or top and to 2 px short of the right or bottom. Example:
            // parent 100, width 20, left 95 becomes 78. Right and bottom margins are reset to 0.
            // If the element is wider than the parent, the result is negative.
            el.Margin = new Thickness
            (
                Math.Min(parentGrid.ActualWidth - el.ActualWidth - 2, Math.Max(0, el.Margin.Left)),
                Math.Min(parentGrid.ActualHeight - el.ActualHeight - 2, Math.Max(0, el.Margin.Top)),
                0,
                0
            );

            // startMargin was saved before the clamp, so this is the shift actually applied.
            // Example: -17 px on a 1000 px table gives -0.017.
            return new Point
            (
                (el.Margin.Left - startMargin.Left) / tableArea.Width,
                (el.Margin.Top - startMargin.Top) / tableArea.Height
            );
        }

        /// <summary>
        /// Position shift method
        /// </summary>
        public static void ShiftByRelativeDelta(FrameworkElement el, Rect tableArea, Point delta)
        {
            if (el == null)
                return;

            // Reverses GetDeltaRelativeSize: 0.05 on a 1000 px wide table moves 50 px.
            el.ShiftMargin(tableArea.Width * delta.X, tableArea.Height * delta.Y);
        }
    }
}
