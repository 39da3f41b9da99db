/*
 * Builds a DateRange from its start and end dates in one call.
 */
using System;

namespace Common
{
    public partial class DateRange
    {
        public DateRange(DateTime dateStart, DateTime dateEnd)
        {
            StartDate = dateStart;
            EndDate = dateEnd;
        }
    }
}
