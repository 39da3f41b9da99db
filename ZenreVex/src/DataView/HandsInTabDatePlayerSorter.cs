/*
 * Orders two HandInTabsData rows by the date each hand was played, with SortDirection deciding
 * which argument is compared against the other.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
	public class HandsInTabDatePlayerSorter : ICustomSorter
	{
        public int Compare( object x, object y )
        {
        	// Despite its name, handOneDate holds a whole row, while handTwoDate holds only the
        	// other row's date.
        	HandInTabsData handOneDate;
        	DateTime handTwoDate; 

        	// Descending compares x to y. Any other direction swaps them, so an earlier x returns
        	// a negative value here and a positive value otherwise.
        	if ( SortDirection == System.ComponentModel.ListSortDirection.Descending )
        	{
        		handOneDate = ( HandInTabsData ) x;
        		handTwoDate = ( ( HandInTabsData ) y ).HandViewProps.Hand.DatePlayed;
        	}
        	else
        	{
        		handOneDate = ( HandInTabsData ) y;
        		handTwoDate = ( ( HandInTabsData ) x ).HandViewProps.Hand.DatePlayed;
        	}

        	return handOneDate.HandViewProps.Hand.DatePlayed.CompareTo( handTwoDate );
        }

        public System.ComponentModel.ListSortDirection SortDirection { get; set; }
	}
}
