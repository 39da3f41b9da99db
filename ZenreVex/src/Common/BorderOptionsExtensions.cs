using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public static class BorderOptionsExtensions
    {
        /// <summary>
        /// Draws the border's colour at its width on every side; null options, or no colour, leave
        /// no border.
        /// </summary>
        public static Border WithBorderOptions(this Border border, BorderOptions options)
        {
            if (options?.BorderBrush == null)
            {
                border.BorderThickness = new Thickness(0);
                return border;
            }

            border.BorderBrush = (Brush)new BrushConverter().ConvertFromString(options.BorderBrush);
            border.BorderThickness = new Thickness(options.EdgeValue);
            return border;
        }
    }
}
