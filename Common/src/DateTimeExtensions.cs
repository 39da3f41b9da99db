using System;

namespace Common
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Midnight of the last day on or before the date that is the given week start, e.g. the
        /// Monday of the week for DayOfWeek.Monday.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.AddDays(-diff).Date;
        }
    }
}
