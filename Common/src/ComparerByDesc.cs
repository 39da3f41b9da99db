/*
 * Orders items descending by a key from func, because swapping the arguments flips the comparer's
 * sign. With func = s => s.Length, "abc" sorts before "ab".
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class ComparerByDesc<T, K> : IComparer<T>
    {
        readonly Func<T, K> func;
        readonly IComparer<K> comparer;

        public ComparerByDesc(Func<T, K> func, IComparer<K> comparer)
        {
            this.func = func;
            this.comparer = comparer;
        }
        public int Compare(T x, T y)
        {
            return comparer.Compare(func(y), func(x));
        }
    }
}
