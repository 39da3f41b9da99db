/*
 * Orders items ascending by a key that func takes from each one, using the given key comparer.
 * With func = s => s.Length, "ab" sorts before "abc".
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class ComparerBy<T, K> : IComparer<T>
    {
        readonly Func<T, K> func;
        readonly IComparer<K> comparer;

        public ComparerBy(Func<T, K> func, IComparer<K> comparer)
        {
            this.func = func;
            this.comparer = comparer;
        }
        public int Compare(T x, T y)
        {
            return comparer.Compare(func(x), func(y));
        }
    }
}
