using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The packs the user owns: bought for good (PurchasedPacksIds) or subscribed to.
    /// </summary>
    [ProtoContract]
    public class PurchasedPacksInfo
    {
        [ProtoMember(1)]
        public List<string> PurchasedPacksIds;

        [ProtoMember(2)]
        public List<PackSubscriptionInfo> SubscribedPacks;

        /// <summary>
        /// Packs bought for good and subscriptions with days left.
        /// </summary>
        public IEnumerable<string> GetActivePacksIds()
        {
            var lifetimePacksIds = PurchasedPacksIds ?? Enumerable.Empty<string>();
            var subscribedPacksIds = SubscribedPacks?.Where(x => x.DaysLeft > 0).Select(x => x.PackId) ?? Enumerable.Empty<string>();
            return lifetimePacksIds.Union(subscribedPacksIds);
        }
    }
}
