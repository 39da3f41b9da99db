/*
 * Turns an integer hour into a two-digit clock string, so 7 becomes "07:00"; any other value
 * passes through unchanged.
 */
using Common;
using System;
using System.Globalization;

namespace ZenreVex.DataView
{
	public class DatetimeHourConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is int)
			{
				return string.Format("{0}:00", ((int)value).ToString("00"));
			}
			else
			{
				return value;
			}
		}
	}
}
