using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZenreVex.DataView
{
    public partial class ThreadSafeObservableCollection<T>
    {
        public ThreadSafeObservableCollection()
        {
        }

        /// <summary>
        /// Starts with the given items; null starts it empty.
        /// </summary>
        public ThreadSafeObservableCollection(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }
    }
}
