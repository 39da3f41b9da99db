/*
 * Converts a font size to that size plus two. The value must be a boxed double, or the cast
 * throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public class FontSizeToInfinityRectEdgeConterver : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (double)value + 2;
        }
    }
}
