/*
 * Turns a bound double into a dollar label by rounding it to two decimals and passing it to
 * WinGraphHelper.GetTitle with the USD abbreviation.
 */
using System;
using Common;
using ZenreVex;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class DoubleToDollarConverter : MarkupConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast requires a boxed double, so any other value type or null throws here.
            return WinGraphHelper.GetTitle(((double)value).Rounded(2), AmountUnits.USD.ToAbbreviation());
        }
    }
}
