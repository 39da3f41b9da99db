/*
 * Orders filters for graph building: fewer parent filters first, and among equal parent counts,
 * more child filters first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class SubfilterComparer : IComparer<Filter>
    {
        private readonly SubfiltersCache subfiltersCache;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Filter x, Filter y)
        {
            if (x is null)
                throw new ArgumentNullException(nameof(x));
            if (y is null)
                throw new ArgumentNullException(nameof(y));

            // Example: x has 0 parents and 3 children, and y has 0 parents and 1 child. They tie
            // on parents, then 1.CompareTo(3) gives -1, so x sorts first.
            int thisChildFiltersCount = subfiltersCache.ParentFiltersCount(x);
            int result = thisChildFiltersCount.CompareTo(subfiltersCache.ParentFiltersCount(y));
            if (result != 0)
                return result;

            thisChildFiltersCount = subfiltersCache.ChildFiltersCount(y);
            return thisChildFiltersCount.CompareTo(subfiltersCache.ChildFiltersCount(x));
        }
    }
}
