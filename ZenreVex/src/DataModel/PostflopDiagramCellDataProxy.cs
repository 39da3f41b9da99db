using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of one filter group in a postflop diagram.
    /// </summary>
    public class PostflopDiagramCellDataProxy
    {
        public readonly int FilterGroupId;

        public readonly List<PostflopCellHandData> Hands;

        /// <summary>
        /// Distinct hands; a hand kept once per board group counts once. Hands without a database
        /// id count one by one.
        /// </summary>
        public readonly int HitedHandsCount;

        public PostflopDiagramCellDataProxy(int filterGroupId, List<PostflopCellHandData> hands)
        {
            FilterGroupId = filterGroupId;
            Hands = hands;
            HitedHandsCount = hands.Count(x => x.HandId == 0) + hands.Where(x => x.HandId != 0).Select(x => x.HandId).Distinct().Count();
        }

        public FilterGroup FilterGroup => FilterGroupId.GetEntity<FilterGroup>();

        public IEnumerable<int> GetHandsIds()
        {
            return Hands.Where(x => x.HandId != 0).Select(x => x.HandId).Distinct();
        }
    }
}
