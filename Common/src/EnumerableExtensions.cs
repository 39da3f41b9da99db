using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class EnumerableExtensions
    {
        public static T Max<T>(this T[] items)
        {
            return Enumerable.Max(items);
        }

        public static T Min<T>(this T[] items)
        {
            return Enumerable.Min(items);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(x => x != null);
        }

        /// <summary>
        /// The projections of the items as a new list.
        /// </summary>
        public static List<TResult> ToList<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return items.Select(selector).ToList();
        }

        public static IEnumerable<T> NotEqual<T>(this IEnumerable<T> items, T excluded)
        {
            return items.Where(x => !EqualityComparer<T>.Default.Equals(x, excluded));
        }

        /// <summary>
        /// The items until reading the next one throws: the enumeration then ends there, and the
        /// exception goes to onException (when given) instead of the caller.
        /// </summary>
        public static IEnumerable<T> CatchExceptions<T>(this IEnumerable<T> items, Action<Exception> onException)
        {
            IEnumerator<T> enumerator;
            try
            {
                enumerator = items.GetEnumerator();
            }
            catch (Exception e)
            {
                onException?.Invoke(e);
                yield break;
            }

            using (enumerator)
            {
                while (true)
                {
                    try
                    {
                        if (!enumerator.MoveNext())
                            yield break;
                    }
                    catch (Exception e)
                    {
                        onException?.Invoke(e);
                        yield break;
                    }

                    yield return enumerator.Current;
                }
            }
        }

        public static bool IsDistinct<T>(this IEnumerable<T> items)
        {
            var seen = new HashSet<T>();
            return items.All(seen.Add);
        }

        /// <summary>
        /// The texts of the items joined by the separator.
        /// </summary>
        public static string AggregateToStr<T>(this IEnumerable<T> items, Func<T, string> toText, string separator = ", ")
        {
            return string.Join(separator, items.Select(toText));
        }

        /// <summary>
        /// The items in the order of orderKey, each value of key once (its first item).
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, IComparable> orderKey, Func<T, TKey> key)
        {
            return items.OrderBy(orderKey).GroupBy(key).Select(g => g.First());
        }

        /// <summary>
        /// Sorts the list in place by the key, keeping the order of equal keys, and returns it.
        /// </summary>
        public static List<T> SortBy<T, TKey>(this List<T> list, Func<T, TKey> key)
        {
            List<T> sorted = list.OrderBy(key).ToList();
            list.Clear();
            list.AddRange(sorted);
            return list;
        }

        /// <summary>
        /// The first item that matches; when none does, a new T made with the constructor that
        /// takes the given arguments, added to the list.
        /// </summary>
        public static T GetOrCreate<T>(this List<T> list, Func<T, bool> match, params object[] constructorArgs)
        {
            foreach (T item in list)
            {
                if (match(item))
                    return item;
            }

            var created = (T)Activator.CreateInstance(typeof(T), constructorArgs);
            list.Add(created);
            return created;
        }

        /// <summary>
        /// The item with the smallest key, the first of them on a tie; default(T) for no items.
        /// </summary>
        public static T WithMinValue<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            return items.MinBy(key);
        }
    }
}
