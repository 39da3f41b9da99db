/*
 * Holds a start and end date and tests whether single dates or other ranges fall inside it or
 * overlap it, with both ends inclusive.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common
{
    public partial class DateRange
    {
        public DateTime StartDate;
        public DateTime EndDate;

        /// <summary>
        /// Negative when EndDate is earlier than StartDate; after the default constructor it is
        /// zero, since both fields stay DateTime.MinValue.
        /// </summary>
        public TimeSpan TimeSpan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EndDate - StartDate;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateRange()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(DateTime date)
        {
            return StartDate <= date && date <= EndDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Intersects(DateRange other)
        {
            // The four endpoint tests catch partial overlap and either range enclosing the other;
            // ranges that only touch, such as Jan 1–5 and Jan 5–9, count as intersecting.
            if (Contains(other.StartDate))
                return true;

            if (Contains(other.EndDate))
                return true;

            if (other.Contains(StartDate))
                return true;

            if (other.Contains(EndDate))
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            return Intersects(new DateRange(dateStart, dateEnd));
        }
    }
}
