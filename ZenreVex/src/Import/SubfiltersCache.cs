/*
 * Answers subfilter questions about a fixed set of filters from precomputed tables. A dictionary
 * turns each Filter into a table index. The tables are indexed [first argument][second argument],
 * so IsSubFilter(a, b) and IsSubFilter(b, a) read different cells.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class SubfiltersCache
    {
        private readonly Dictionary<Filter, int> filtersIndices;
        private readonly bool[][] isSubFilterTable;
        private readonly bool[][] isOppFilterTable;
        private readonly int[] parentFiltersCounts;
        private readonly int[] childFiltersCounts;

        /// <summary>
        /// A filter absent from the dictionary throws KeyNotFoundException, and a null one throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int MapToIndex(Filter a) => filtersIndices[a];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSubFilter(Filter filter1, Filter filter2) => isSubFilterTable[MapToIndex(filter1)][MapToIndex(filter2)];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RequiresHitCase(Filter filter1, Filter filter2) => isOppFilterTable[MapToIndex(filter1)][MapToIndex(filter2)];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSubFilter(Filter filter1, Filter filter2, out bool requiresHitCase)
        {
            int i = MapToIndex(filter1);
            int j = MapToIndex(filter2);
            bool result = isSubFilterTable[i][j];
            // requiresHitCase is false whenever the subfilter relation does not hold, unlike
            // RequiresHitCase, which reads the opp table regardless.
            requiresHitCase = result && isOppFilterTable[i][j];
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ParentFiltersCount(Filter filter) => parentFiltersCounts[MapToIndex(filter)];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ChildFiltersCount(Filter filter) => childFiltersCounts[MapToIndex(filter)];
    }
}
