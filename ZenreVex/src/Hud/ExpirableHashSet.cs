using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A set whose items drop out a while after they were added, so a long session doesn't keep
    /// every live hand it has seen.
    /// </summary>
    public class ExpirableHashSet<T>
    {
        private readonly Dictionary<T, DateTime> _items = new Dictionary<T, DateTime>();
        private readonly TimeSpan _lifetime;

        public ExpirableHashSet() : this(TimeSpan.FromHours(1))
        {
        }

        public ExpirableHashSet(TimeSpan lifetime)
        {
            _lifetime = lifetime;
        }

        /// <summary>Adds the item, or renews it when it is there; expired items are dropped first.</summary>
        public void AddExpirable(T item)
        {
            lock (_items)
            {
                RemoveExpired();
                _items[item] = DateTime.Now + _lifetime;
            }
        }

        public bool Contains(T item)
        {
            lock (_items)
            {
                return _items.TryGetValue(item, out DateTime expires) && expires > DateTime.Now;
            }
        }

        private void RemoveExpired()
        {
            DateTime now = DateTime.Now;
            foreach (T expired in _items.Where(x => x.Value <= now).Select(x => x.Key).ToList())
                _items.Remove(expired);
        }
    }
}
