/*
 * Converts between text, DateTime and a compact ushort day code, and renders dates as short or
 * relative labels. The relative methods compare against DateTime.Now, so their output depends on
 * the current clock.
 */
using System;

namespace ZenreVex.Common
{
    public static class DateExtensions
    {
        public static DateTime ToDate(this string dateStr)
        {
            DateTime date;
            // Tries date-and-time first, then date-only, both in the current culture; if neither
            // matches, the result is the default DateTime (DateTime.MinValue).
            if (!DateTime.TryParseExact(dateStr, "dd/MM/yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out date))
            {
                date = new DateTime();
                DateTime.TryParseExact(dateStr, "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out date);
            }

            return date;
        }

        public static string ToShortDateBy1Year(this DateTime date)
        {
            // Within the past year only day and month are shown, without padding, e.g. 5 March
            // gives "5/3".
            if ((DateTime.Now - date).TotalDays >= 365)
                return date.ToShortDateString();

            return $"{date.Day}/{date.Month}";
        }

        public static ushort ToDateHash(this DateTime datetime)
        {
            // e.g. 1 February 2015 gives (2015 - 2010) * 1000 + 32 = 5032.
            return (ushort)((datetime.Year - 2010) * 1000 + datetime.DayOfYear);
        }

        public static ushort IncrementDays(this ushort date, ushort daysToincrement)
        {
            int day = BitHelper.GetBits(date, 3, 0);
            int year = date >> 3;

            day += daysToincrement;

            // ReSharper disable once InvertIf
            if (day > 365)
            {
                // A day past 365 wraps into the next year: day 360 plus 10 gives 370, stored as
                // day 5 with the year incremented.
                day -= 365;
                year++;
            }

            return (ushort)BitHelper.PushBits(year, day, 3);
        }


        public static DateTime ToDateTime(this ushort date)
        {
            return new DateTime(2010 + (date >> 3), 1, 1) + new TimeSpan(BitHelper.GetBits(date, 3, 0), 0, 0, 0);
        }

        public static string GetDaysString(this DateTime date)
        {
            if (date == DateTime.MinValue)
                return null;

            TimeSpan timespan = DateTime.Now - date;
            double days = timespan.TotalDays;

            // Under 1 day gives "today", under 2 "yesterday", under 90 rounded days; beyond that,
            // 30-day months, e.g. 120 days gives "4 m. ago".
            if (days < 1)
                return "today";

            if (days < 2)
                return "yesterday";

            if (days < 90)
                return Math.Round(days) + " d. ago";

            timespan = DateTime.Now - date;
            return Math.Round(timespan.TotalDays / 30) + " m. ago";
        }
    }
}
