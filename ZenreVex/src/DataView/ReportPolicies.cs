/*
 * Maps each hand to a report group key (fish count, position or big blind amount), and orders
 * fish-count rows by their integer title in either direction.
 */
using System.Linq;
using System.Collections;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class FishCountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData) => reportHandData.FishCount;
    }

    public class FishCountReportSorter : ICustomSorter, IComparer
    {
        public int Compare(object x, object y)
        {
            // Each argument is treated as a WinningsReportRow whose Title holds an int.
            var xint = x.Cast<WinningsReportRow>().Title.Cast<int>();
            var yint = y.Cast<WinningsReportRow>().Title.Cast<int>();

            // Any direction other than Ascending sorts descending by swapping the operands.
            if (SortDirection != ListSortDirection.Ascending)
                return yint.CompareTo(xint);
            
            return xint.CompareTo(yint);
        }

        public ListSortDirection SortDirection { get; set; }
    }

    public class PositionsFullRingReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData) => reportHandData.Position;
    }

    public class BbAmountReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData) => reportHandData.BbAmountInDollarsOrChips;
    }

    public class PositionsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData data)
        {
            // At tables that started with six or fewer players, MP1 is grouped as UTG and MP2 as
            // MP.
            if (data.InitialPlayersCount <= 6 && data.Position == Positions.MP1)
                return Positions.UTG;

            if (data.InitialPlayersCount <= 6 && data.Position == Positions.MP2)
                return Positions.MP;

            // Positions are tested as flags, Early before Middle, so a position sharing bits with
            // both groups as UTG.
            if ((data.Position & Positions.Early) > 0)
                return Positions.UTG;

            if ((data.Position & Positions.Middle) > 0)
                return Positions.MP;

            return data.Position;
        }
    }
}
