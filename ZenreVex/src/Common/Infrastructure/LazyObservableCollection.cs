using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenreVex.Common.Infrastructure
{
    /// <summary>
    /// An observable list of keys whose items are loaded only when first asked for, and then kept
    /// until their key leaves the list.
    /// </summary>
    public abstract class LazyObservableCollection<TKey, TItem> : ObservableCollection<TKey>
    {
        private readonly Dictionary<TKey, TItem> loadedItems = new Dictionary<TKey, TItem>();

        public abstract TItem LoadItem(TKey key);

        /// <summary>
        /// The item of the key at the index, loaded on the first call.
        /// </summary>
        public TItem GetItem(int index)
        {
            TKey key = this[index];
            if (!loadedItems.TryGetValue(key, out TItem item))
                loadedItems[key] = item = LoadItem(key);
            return item;
        }

        protected override void RemoveItem(int index)
        {
            TKey key = this[index];
            base.RemoveItem(index);
            if (!Contains(key))
                loadedItems.Remove(key);
        }

        protected override void SetItem(int index, TKey item)
        {
            TKey key = this[index];
            base.SetItem(index, item);
            if (!Contains(key))
                loadedItems.Remove(key);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            loadedItems.Clear();
        }
    }
}
