using System;
using System.Globalization;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// A colour name or #code to its brush; null or empty gives no brush (nothing is drawn).
    /// </summary>
    public class StringOrNullToBrushConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string color ? BrushCache.Default.GetBrush(color) : (Brush)null;
        }
    }
}
