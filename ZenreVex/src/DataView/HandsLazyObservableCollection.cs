using System;
using System.Linq;
using ZenreVex.Common.Infrastructure;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Lazy loading of hands from database when Hand is needed.
    /// </summary>
    public class HandsLazyObservableCollection : LazyObservableCollection<int, Hand>
    {
        /// <summary>
        /// Loads one hand by id when it is first needed.
        /// </summary>
        public override Hand LoadItem(int handId)
        {
            return HandsFromDatabaseProvider.GetHand(handId);
        }
    }
}
