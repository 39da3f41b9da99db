/*
 * Orders winnings report rows by the left bound of their Range titles, in the direction held in
 * SortDirection.
 */
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class StacksizeReportSorter : ICustomSorter, IComparer
    {
        public ListSortDirection SortDirection { get; set; }

        public int Compare(object x, object y)
        {
            Range rangeX = x.Cast<WinningsReportRow>().Title.Cast<Range>();
            Range rangeY = y.Cast<WinningsReportRow>().Title.Cast<Range>();

            double value;
            // Only Left is compared, so rows with equal Left values compare as equal. For lefts 10
            // and 20, ascending returns negative and puts 10 first.
            if (SortDirection == ListSortDirection.Ascending)
            {
                value = rangeX.Left;
                return value.CompareTo(rangeY.Left);
            }
            else
            {
                // Descending swaps the operands, so for lefts 10 and 20 it returns positive and
                // puts 20 first.
                value = rangeY.Left;
            }
            return value.CompareTo(rangeX.Left);
        }
    }
}
