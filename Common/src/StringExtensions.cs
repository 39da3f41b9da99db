using System.Windows.Media;

namespace Common
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// The text cut to at most maxLength characters, the cut marked with "...", e.g. a
        /// 60-character range with 50 gives its first 47 characters and "...".
        /// </summary>
        public static string CutOverflow(this string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
                return text;

            return maxLength <= 3 ? text.Substring(0, maxLength) : text.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// The brush a colour text stands for ("Red", "#FF2D2D30"), shared through
        /// BrushCache.Default where that is set up, else made and frozen; null for null text.
        /// </summary>
        public static Brush ToBrush(this string color)
        {
            if (color == null)
                return null;

            if (BrushCache.Default != null)
                return BrushCache.Default.GetBrush(color);

            var brush = (Brush)new BrushConverter().ConvertFromInvariantString(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// A new brush of the colour with the given opacity (0 to 1).
        /// </summary>
        public static Brush ToBrush(this string color, double opacity)
        {
            if (color == null)
                return null;

            var brush = (Brush)new BrushConverter().ConvertFromInvariantString(color);
            brush.Opacity = opacity;
            brush.Freeze();
            return brush;
        }
    }
}
