/*
 * Shows a nickname length limit as text, turning 0 into "none" and passing any non-int value
 * through unchanged.
 */
using System;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class NicknameMaxLengthConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is int)) return value;
	        if ((int)value == 0) return "none";

            return value.ToString();
        }
    }
}
