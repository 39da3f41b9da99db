using System;
using System.Windows;

namespace Common
{
    public static class RectExtensions
    {
        /// <summary>
        /// Position and size rounded to whole pixels; NaN sizes (sized to content) stay NaN.
        /// </summary>
        public static Rect Rounded(this Rect rect)
        {
            if (rect.IsEmpty)
                return rect;

            return new Rect(Math.Round(rect.X), Math.Round(rect.Y), Math.Round(rect.Width), Math.Round(rect.Height));
        }

        public static Rect Shift(this Rect rect, double dx, double dy)
        {
            return new Rect(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
        }

        /// <summary>
        /// True when the two rects share some area (touching edges don't count).
        /// </summary>
        public static bool OverlayedBy(this Rect rect, Rect other)
        {
            return rect.Left < other.Right && other.Left < rect.Right && rect.Top < other.Bottom && other.Top < rect.Bottom;
        }
    }
}
