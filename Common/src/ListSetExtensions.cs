using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class ListSetExtensions
    {
        /// <summary>
        /// True when both lists hold the same elements the same number of times, in any order.
        /// Two null lists are equal; a null and a non-null one are not.
        /// </summary>
        public static bool ContainstSameElementsRegardlessOrder<T>(this List<T> list, List<T> other)
        {
            if (list == null || other == null)
                return list == null && other == null;

            if (list.Count != other.Count)
                return false;

            var counts = list.GroupBy(x => x).ToDictionary(x => x.Key, x => x.Count());
            foreach (var item in other)
            {
                if (!counts.TryGetValue(item, out var count) || count == 0)
                    return false;
                counts[item] = count - 1;
            }
            return true;
        }
    }
}
