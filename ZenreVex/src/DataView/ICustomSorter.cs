using System.Collections;
using System.ComponentModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A comparer for a report column whose rows do not sort by their text; it is told the
    /// direction the user asked for and orders the rows itself.
    /// </summary>
    public interface ICustomSorter : IComparer
    {
        ListSortDirection SortDirection { get; set; }
    }
}
