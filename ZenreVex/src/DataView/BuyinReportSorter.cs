/*
 * Orders tournament winnings rows by the combined buy-in and rake held in each row's Title, which
 * is cast to a BuyinRake value. The comparison result is multiplied by 1 or -1 according to
 * SortDirection, so one comparer serves both ascending and descending sorts.
 */
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public struct BuyinRake : IHasCurrency
    {
        public double?        BuyIn;
        public double?        Rake;
        public Currencies     Currency { get; set; }
        
        public double? BuyInTotal
        {
            get
            {
                // Lifted addition: if either part is null the total is null, e.g. BuyIn 10 with
                // Rake null gives null, while 10 plus 1.005 gives a sum that is then rounded to
                // two places.
                double? total = BuyIn + Rake;
                return total?.Rounded(2);
            }
        }
    }
    
    
    public class BuyinReportSorter : ICustomSorter, IComparer
    {

        public int Compare(object x, object y)
        {
            BuyinRake a = x.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();
            BuyinRake b = y.Cast<TournamentWinningsRow>().Title.Cast<BuyinRake>();
            
            // Null totals are treated as 0, so rows missing a buy-in or rake sort together with
            // zero-cost rows.
            return ( a.BuyInTotal ?? 0d ).CompareTo(b.BuyInTotal ?? 0d) * ( SortDirection == ListSortDirection.Ascending ? 1 : -1 ); 
        }

        /// <summary>
        /// PROPERTY: Sort direction
        /// </summary>
        public ListSortDirection SortDirection { get; set; }
    }
}
