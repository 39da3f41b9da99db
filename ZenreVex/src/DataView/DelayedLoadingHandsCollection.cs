using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ZenreVex.Common.Infrastructure;

namespace ZenreVex.DataView
{
    /// <summary>
    /// " XXX  | _ _ _ _ _ _ _ _ | XX "
    /// XXX in static collection "_" for the rest in the list
    /// "|"  - Border between static and list collection
    /// x - hand count in static collection
    /// Class control which hands add from list to static collection
    /// </summary>
    [System.Obsolete]
    public class DelayedLoadingHandsCollection : ThreadSafeObservableCollection<Hand>
    {
        /// <summary>
        /// Ids of all hands, in load order; LoadedHandIndex points into this list, -1 before any
        /// load.
        /// </summary>
        private readonly List<int> handsIds;
        public int LoadedHandIndex { get; private set; } = -1;

        public DelayedLoadingHandsCollection(List<int> handsIds, List<Hand> initialHands = null) : base(initialHands)
        {
            this.handsIds = handsIds;
        }

        /// <summary>
        /// Loads the next hand on a worker thread, then adds it back on the calling context.
        /// </summary>
        public virtual async void LoadNextHandAsync()
        {
            // Does nothing once every id has been loaded.
            if (this.handsIds.Count > this.LoadedHandIndex + 1)
			{
                // Index advances before the load starts, so overlapping calls each take their own id.
                int handId = this.handsIds[++this.LoadedHandIndex];
                Hand hand = await Task.Factory.StartNew(() => HandsFromDatabaseProvider.GetHand(handId));
                this.Add(hand);
            }
        }
    }
}
