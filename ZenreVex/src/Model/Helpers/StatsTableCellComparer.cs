using System.Collections.Generic;

namespace ZenreVex.Model.Helpers
{
    /// <summary>
    /// Reading order of a table: row by row from the top, and left to right within a row.
    /// </summary>
    public class StatsTableCellComparer : IComparer<StatsTableCell>
    {
        public int Compare(StatsTableCell x, StatsTableCell y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            int result = x.Row.CompareTo(y.Row);
            return result != 0 ? result : x.Column.CompareTo(y.Column);
        }
    }
}
