/*
 * Orders report rows by the Positions value held in each row's Title, reading both rows the same
 * way and applying the direction kept in SortDirection. Equal positions always compare as 0,
 * whichever way the sort runs.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Compares two objects to determine their relative ordering.
    /// </summary>
    public class PositionsReportSorter : ICustomSorter, IComparer
    {
        /// <summary>
        /// Left unset, this holds ListSortDirection.Ascending, the enum's zero value, so a new
        /// sorter sorts ascending.
        /// </summary>
        private ListSortDirection sortDirection;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Object x, Object y)
        {
            Positions grouping = x.Cast<WinningsReportRow>().Title.Cast<Positions>();
            Positions positions2 = y.Cast<WinningsReportRow>().Title.Cast<Positions>();
            // Equal positions return 0 before the direction is checked, so their order does not
            // depend on it.
            if (positions2 == grouping)
            {
                return 0;
            }
            if (SortDirection == ListSortDirection.Ascending)
            {
                if (grouping > positions2)
                {
                    return 1;
                }
                return -1;
            }
            // Descending is the ascending result inverted: when x's position is greater, ascending
            // returns 1 but this branch returns -1.
            if (grouping > positions2)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        /// <value>The direction.</value>
        public ListSortDirection SortDirection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.sortDirection;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.sortDirection = value;
            }
        }
    }
}
