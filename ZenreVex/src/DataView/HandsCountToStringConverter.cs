/*
 * Formats a bound int hand count as text, using the singular resource word for exactly one hand
 * and the plural word otherwise.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class HandsCountToStringConverter : MarkupConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int handsCount = (int)value;

            // Only 1 is singular, so 0 gives "0" plus the plural word, formatted by
            // ToStringWithComma.
            return handsCount == 1
                ? "1 " + Properties.Common.Hand
                : handsCount.ToStringWithComma() + " " + Properties.Common.Hands;
        }
    }
}
