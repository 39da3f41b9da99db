using System.Collections.Generic;

namespace Common
{
    public static class ObjectExtensions
    {
        public static T Cast<T>(this object obj)
        {
            return (T)obj;
        }
    }

    public static class DictionaryExtensions
    {
        public static void AddOrSet<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>The value under the key, or the default of its type when the key is absent.</summary>
        public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }

        public static void RemoveIfExists<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            dictionary.Remove(key);
        }

        /// <summary>
        /// Removes the first entry holding the value; false when no entry holds it.
        /// </summary>
        public static bool RemoveFirstValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                if (EqualityComparer<TValue>.Default.Equals(pair.Value, value))
                    return dictionary.Remove(pair.Key);
            }

            return false;
        }
    }
}
