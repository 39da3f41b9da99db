using System;
using System.Collections.Concurrent;

namespace Common
{
    /// <summary>
    /// Values built once per key and kept until cleared; safe to use from several threads.
    /// </summary>
    public class KeyValueCache<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> _values = new ConcurrentDictionary<TKey, TValue>();

        public TValue GetOrAdd(TKey key, Func<TKey, TValue> construct)
        {
            return _values.GetOrAdd(key, construct);
        }
    }
}
