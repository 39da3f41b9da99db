/*
 * Describes a report period as a set of serialized flags plus counts and dates, and resolves it
 * into a concrete DateRange relative to the current local time. GetDateRange checks the flags in a
 * fixed order and the first one set wins, so several true flags do not combine. Hits and
 * Intersects test dates against the resolved range and accept everything when no flag is set.
 * Equals compares every stored field, including counts and dates the active flag ignores.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ReportDateRange : IEquatable<ReportDateRange>
    {
        /// <summary>
        /// AllTime defaults to true so a new instance covers all dates, and because it is checked
        /// last, any other set flag overrides it.
        /// </summary>
        [ProtoMember(1)]
        public bool AllTime { get; set; } = true;
        [ProtoMember(2)]
        public bool Today { get; set; } = false;
        [ProtoMember(3)]
        public bool Yesterday { get; set; } = false;
        [ProtoMember(4)]
        public bool ThisWeek { get; set; } = false;
        [ProtoMember(5)]
        public bool LastWeek { get; set; } = false;
        [ProtoMember(6)]
        public bool ThisMonth { get; set; } = false;
        [ProtoMember(7)]
        public bool LastMonth { get; set; } = false;
        [ProtoMember(8)]
        public bool ThisYear { get; set; } = false;
        [ProtoMember(9)]
        public bool LastYear { get; set; } = false;

        [ProtoMember(10)]
        public bool IsLastHoursSelected { get; set; } = false;
        [ProtoMember(11)]
        public bool IsLastDaysSelected { get; set; } = false;
        [ProtoMember(12)]
        public bool IsSpecificDatesSelected { get; set; } = false;
        /// <summary>
        /// The counts are read only when their matching Is...Selected flag is set, and DateStarts
        /// and DateEnds are read only with IsSpecificDatesSelected.
        /// </summary>
        [ProtoMember(13)]
        public int LastHoursCount { get; set; }
        [ProtoMember(14)]
        public int LastDaysCount { get; set; }
        [ProtoMember(15)]
        public DateTime DateStarts { get; set; }
        [ProtoMember(16)]
        public DateTime DateEnds { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Hits(DateTime date)
        {
            // A null range means no flag is set, and then every date counts as a hit.
            return GetDateRange()?.Contains(date) ?? true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            var dateRange = GetDateRange();
            if (dateRange == null) return true;
            return dateRange.Intersects(dateStart, dateEnd);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DateRange GetDateRange()
        {
            // now is read once, so every range end that uses it refers to the same instant.
            var now = DateTime.Now;
            if (Today)
            {
                return new DateRange(DateTime.Today, now);
            }
            if (Yesterday)
            {
                return new DateRange(DateTime.Today.AddDays(-1), DateTime.Today);
            }
            if (ThisWeek)
            {
                return new DateRange(now.StartOfWeek(DayOfWeek.Monday), now);
            }
            if (LastWeek)
            {
                // The Last... cases are rolling windows ending now, not previous calendar periods:
                // LastWeek at Wednesday noon starts at the previous Wednesday noon.
                return new DateRange(now.AddDays(-7), now);
            }
            if (ThisMonth)
            {
                return new DateRange(new DateTime(now.Year, now.Month, 1), now);
            }
            if (LastMonth)
            {
                return new DateRange(now.AddMonths(-1), now);
            }
            if (ThisYear)
            {
                return new DateRange(new DateTime(now.Year, 1, 1), now);
            }
            if (LastYear)
            {
                return new DateRange(now.AddYears(-1), now);
            }
            if (IsLastHoursSelected)
            {
                return new DateRange(now.AddHours(-LastHoursCount), now);
            }
            if (IsLastDaysSelected)
            {
                return new DateRange(now.AddDays(-LastDaysCount), now);
            }
            if (IsSpecificDatesSelected)
            {
                // An end with hour and minute both zero is taken as a whole-day pick, so day D at
                // 00:00 becomes day D+1 at 00:00 and the end day is included.
                if (DateEnds.Hour == 0 && DateEnds.Minute == 0)
                {
                    return new DateRange(DateStarts, DateEnds.AddDays(1));
                }

                return new DateRange(DateStarts, DateEnds);
            }
            if (AllTime)
            {
                return new DateRange(DateTime.MinValue, DateTime.MaxValue);
            }

            // This is reached only when every flag, AllTime included, is false, and callers treat
            // the null result as unbounded.
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(ReportDateRange other)
        {
            // other must be non-null, because a null argument throws on the first property access.
            return AllTime == other.AllTime
                && Today == other.Today
                && Yesterday == other.Yesterday
                && ThisWeek == other.ThisWeek
                && LastWeek == other.LastWeek
                && ThisMonth == other.ThisMonth
                && LastMonth == other.LastMonth
                && ThisYear == other.ThisYear
                && LastYear == other.LastYear
                && IsLastHoursSelected == other.IsLastHoursSelected
                && IsLastDaysSelected == other.IsLastDaysSelected
                && IsSpecificDatesSelected == other.IsSpecificDatesSelected
                && LastHoursCount == other.LastHoursCount
                && LastDaysCount == other.LastDaysCount
                && DateStarts == other.DateStarts
                && DateEnds == other.DateEnds;
        }
    }
}
