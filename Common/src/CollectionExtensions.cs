using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Common
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Removes the item when the collection holds it; otherwise does nothing.
        /// </summary>
        public static void RemoveIfExists<T>(this ICollection<T> collection, T item)
        {
            if (collection.Contains(item))
                collection.Remove(item);
        }

        /// <summary>
        /// Adds the item unless the collection already holds it.
        /// </summary>
        public static void AddIfNotContains<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item))
                collection.Add(item);
        }

        /// <summary>
        /// Removes the last item; the list must not be empty.
        /// </summary>
        public static void RemoveLast<T>(this IList<T> list)
        {
            list.RemoveAt(list.Count - 1);
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }

        public static ObservableCollection<TResult> ToObservableCollection<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            return new ObservableCollection<TResult>(items.Select(selector));
        }
    }
}
