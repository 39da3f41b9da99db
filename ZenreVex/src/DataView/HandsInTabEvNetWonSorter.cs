/*
 * Orders two HandInTabsData rows by their EvNetWon value, with SortDirection deciding which row's
 * value is compared against the other's.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
	public class HandsInTabEvNetWonSorter : ICustomSorter
	{
        public int Compare( object x, object y )
        {
        	HandInTabsData evNetWonOne = ( HandInTabsData ) x;
        	HandInTabsData evNetWonTwo = ( HandInTabsData ) y;
        	double evNetWon, otherEvNetWon;

        	// Example: with x at 5 and y at 3, Descending returns a positive value, and any other
        	// direction returns a negative value.
        	if ( SortDirection == System.ComponentModel.ListSortDirection.Descending )
        	{
        		evNetWon = evNetWonOne.EvNetWon;
        		otherEvNetWon = evNetWonTwo.EvNetWon;
        	}
        	else 
        	{
        		evNetWon = evNetWonTwo.EvNetWon;
        		otherEvNetWon = evNetWonOne.EvNetWon;
        	}

        	// double.CompareTo sorts NaN below every number, so rows with NaN values still get a
        	// consistent order.
        	return evNetWon.CompareTo( otherEvNetWon );
        }

        public System.ComponentModel.ListSortDirection SortDirection { get; set; }
	}
}
