using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView.BindingEngine
{
    public static class InlineExtensions
    {
        /// <summary>
        /// Draws the run's text with the opacity (a stat on too small a sample is dimmed); an
        /// opacity of 1 leaves it as it is.
        /// </summary>
        public static T WithForegroundOpacity<T>(this T inline, double opacity) where T : Inline
        {
            if (opacity >= 1 || inline.Foreground == null)
                return inline;

            var brush = inline.Foreground.Clone();
            brush.Opacity = opacity;
            brush.Freeze();
            inline.Foreground = brush;
            return inline;
        }
    }
}
