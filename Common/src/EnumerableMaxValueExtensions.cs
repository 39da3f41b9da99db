using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class EnumerableMaxValueExtensions
    {
        /// <summary>
        /// The item with the largest key, the first of them on a tie; default(T) for no items.
        /// </summary>
        public static T WithMaxValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            return items.MaxBy(key);
        }
    }
}
