/*
 * Converts between WPF's DPI-independent units and device pixels, reads the mouse position, and
 * adds small helpers for points, margins, transforms and fades. Every conversion goes through
 * DpiHelper.Scale. Scale asks the screen device context for its horizontal DPI once, then keeps
 * the ratio to 96 for the rest of the process. MousePositionProvider and
 * WinApiHelper.GetClientArea take device pixels from Win32 and divide by that ratio;
 * FromDpiPixelsToPixels goes the other way. The geometry helpers return new values instead of
 * changing their inputs, while ShiftMargin and AnimateOpacity act on the element itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Common
{
    /// <summary>Conversions between device pixels and the DPI-independent units of WPF.</summary>
    public static class DpiHelper
    {
        /// <summary>
        /// Index passed to GetDeviceCaps to ask for the device's horizontal logical pixels per
        /// inch.
        /// </summary>
        private const int LOGPIXELSX = 88;

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Cached ratio: null until Scale is first read, then never recomputed.
        /// </summary>
        private static double? scale;

        /// <summary>Device pixels per DPI-independent unit (1 at 96 DPI).</summary>
        public static double Scale
        {
            get
            {
                if (scale == null)
                {
                    // The null window handle gives the device context of the whole screen; it is
                    // released in finally, so a throwing call cannot leave it held.
                    var dc = GetDC(IntPtr.Zero);
                    try
                    {
                        // At 144 DPI this is 144 / 96 = 1.5; at the standard 96 DPI it is 1.
                        scale = GetDeviceCaps(dc, LOGPIXELSX) / 96.0;
                    }
                    finally
                    {
                        ReleaseDC(IntPtr.Zero, dc);
                    }
                }
                return scale.Value;
            }
        }

        public static double FromDpiPixelsToPixels(this double value)
        {
            // A DPI-independent length times the scale gives device pixels: 10 units at 1.5 are 15
            // pixels.
            return value * Scale;
        }

        public static int FromDpiPixelsToPixels(this int value)
        {
            // Rounds to the nearest whole pixel, halves to even: 7 units at 1.5 are 10.5, which
            // Math.Round makes 10.
            return (int)Math.Round(value * Scale);
        }

        public static Rect InDpiPixels(this Rect rect)
        {
            // Read once so all four values are divided by the same scale.
            var s = Scale;
            // Inverse of FromDpiPixelsToPixels: device-pixel (300, 150, 600, 450) at scale 1.5
            // becomes (200, 100, 400, 300).
            return new Rect(rect.X / s, rect.Y / s, rect.Width / s, rect.Height / s);
        }
    }

    public static class MousePositionProvider
    {
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out WinApiHelper.POINT point);

        /// <summary>The mouse position on the screen in DPI-independent units.</summary>
        public static Point GetMousePositionOnScreen()
        {
            // Fills p with the cursor position in device pixels.
            GetCursorPos(out var p);
            // Divided by the scale to match the units of WPF layout, e.g. (300, 150) at 1.5
            // becomes (200, 100).
            return new Point(p.X / DpiHelper.Scale, p.Y / DpiHelper.Scale);
        }
    }

    public static class GeometryExtensions
    {
        public static Point Shift(this Point point, double dx, double dy)
        {
            return new Point(point.X + dx, point.Y + dy);
        }

        public static Point Shift(this Point point, Point delta)
        {
            // Same as the two-number overload, using the delta's X and Y as the offsets.
            return point.Shift(delta.X, delta.Y);
        }

        /// <summary>A point given in fractions of a size, in that size's units: (0.5, 0.25) of 800x600 is (400, 150).</summary>
        public static Point Scale(this Point point, double width, double height)
        {
            return new Point(point.X * width, point.Y * height);
        }

        public static Thickness Shift(this Thickness thickness, double dx, double dy)
        {
            // Only Left and Top move; Right and Bottom are kept as they were.
            return new Thickness(thickness.Left + dx, thickness.Top + dy, thickness.Right, thickness.Bottom);
        }

        /// <summary>The point of the rectangle nearest to the given point.</summary>
        public static Point GetNearestPointTo(this Rect rect, Point point)
        {
            // Clamps each coordinate into the rectangle's span: for rect (0, 0, 100, 50) the point
            // (150, -10) gives (100, 0), and a point already inside comes back unchanged.
            return new Point(Math.Min(Math.Max(point.X, rect.Left), rect.Right),
                Math.Min(Math.Max(point.Y, rect.Top), rect.Bottom));
        }
    }

    public static class UIElementExtensions
    {
        public static Window FindParentWindow(this DependencyObject element)
        {
            // A null element gives null rather than being passed to Window.GetWindow.
            return element == null ? null : Window.GetWindow(element);
        }

        public static void ShiftMargin(this FrameworkElement element, double dx, double dy)
        {
            // Thickness is a struct, so the shifted copy must be assigned back to Margin for the
            // change to take effect.
            element.Margin = element.Margin.Shift(dx, dy);
        }

        /// <summary>The scale of the panel's layout or render transform, or null when it has none.</summary>
        public static Point? GetScaleTransform(this Panel panel)
        {
            // The layout transform is checked first; a transform of any other type, a
            // TransformGroup included, counts as none.
            var transform = panel.LayoutTransform as ScaleTransform ?? panel.RenderTransform as ScaleTransform;
            if (transform == null)
                return null;
            return new Point(transform.ScaleX, transform.ScaleY);
        }

        public static void AnimateOpacity(this FrameworkElement element, double to, int durationMs)
        {
            // Starts from the current opacity; the animation holds its end value afterwards, so a
            // later plain assignment to Opacity does not show while the animation stays attached.
            element.BeginAnimation(UIElement.OpacityProperty,
                new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs)));
        }
    }
}
