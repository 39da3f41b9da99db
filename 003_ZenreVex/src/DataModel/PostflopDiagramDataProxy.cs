using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A postflop diagram's hands split by filter group, as taken from the stat's data for one
    /// view.
    /// </summary>
    public class PostflopDiagramDataProxy
    {
        public readonly List<PostflopDiagramCellDataProxy> ListCellDataProxies;

        /// <summary>
        /// The stat the data comes from.
        /// </summary>
        public StatData StatData;

        public PostflopDiagramDataProxy(List<PostflopDiagramCellDataProxy> listCellDataProxies)
        {
            ListCellDataProxies = listCellDataProxies;
            var hands = listCellDataProxies.SelectMany(x => x.Hands).ToList();
            TotalHands = hands.Count(x => x.HandId == 0) + hands.Where(x => x.HandId != 0).Select(x => x.HandId).Distinct().Count();
        }

        /// <summary>
        /// Distinct hands over all groups.
        /// </summary>
        public int TotalHands { get; }

        public List<HandIdGrouped> GetHandsIdsForGroup(int filterGroupId)
        {
            return ListCellDataProxies.Where(x => x.FilterGroupId == filterGroupId).SelectMany(ToHandIdsGrouped).ToList();
        }

        public List<HandIdGrouped> GetAllHandsIdsGrouped()
        {
            return ListCellDataProxies.SelectMany(ToHandIdsGrouped).ToList();
        }

        private static IEnumerable<HandIdGrouped> ToHandIdsGrouped(PostflopDiagramCellDataProxy cell)
        {
            var group = cell.FilterGroup;
            return cell.GetHandsIds().Select(x => new HandIdGrouped { HandId = x, Group = group });
        }
    }
}
