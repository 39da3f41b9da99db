/*
 * Orders two HandInTabsData rows by their NetWon value, with SortDirection deciding which row's
 * value is compared against the other's.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
	public class HandsInTabNetWonSorter : ICustomSorter
	{
        public int Compare( object x, object y )
        {
        	HandInTabsData netWonOne = ( HandInTabsData ) x;
        	HandInTabsData netWonTwo = ( HandInTabsData ) y;
        	double netWonOutOne, netWonOutTwo;

        	// Descending compares x's value to y's. Any other direction swaps them, so the sign of
        	// the result flips.
        	if ( SortDirection == System.ComponentModel.ListSortDirection.Descending )
        	{
        		netWonOutOne = netWonOne.NetWon;
        		netWonOutTwo = netWonTwo.NetWon;
        	}
        	else
        	{
        		netWonOutOne = netWonTwo.NetWon;
        		netWonOutTwo = netWonOne.NetWon;
        	}

        	// Equal values return zero in either direction.
        	return netWonOutOne.CompareTo( netWonOutTwo );
        }

        public System.ComponentModel.ListSortDirection SortDirection { get; set; }
	}
}
