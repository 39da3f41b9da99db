using System.Collections.Generic;
using System.Linq;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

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

        /// <summary>
        /// The hands of one group, read from the database.
        /// </summary>
        public List<HandGrouped> GetHandsForGroup(int filterGroupId)
        {
            return LoadHands(GetHandsIdsForGroup(filterGroupId));
        }

        /// <summary>
        /// Every hand of the diagram, read from the database, in the order of the groups.
        /// </summary>
        public List<HandGrouped> GetAllHandsGrouped()
        {
            return LoadHands(GetAllHandsIdsGrouped());
        }

        /// <summary>
        /// At most handsPerGroup hands of each group, read from the database.
        /// </summary>
        public List<HandGrouped> GetHandsGrouped(int handsPerGroup)
        {
            return LoadHands(ListCellDataProxies.SelectMany(x => ToHandIdsGrouped(x).Take(handsPerGroup)).ToList());
        }

        /// <summary>
        /// Hands no longer in the database, or whose text no longer parses, are left out.
        /// </summary>
        private static List<HandGrouped> LoadHands(List<HandIdGrouped> ids)
        {
            List<Hand> hands = HandsFromDatabaseProvider.ToHandsFromDatabase(ids.Select(x => x.HandId), false, false);
            return ids.Select((x, i) => new HandGrouped { Hand = hands[i], Group = x.Group }).Where(x => x.Hand != null).ToList();
        }

        private static IEnumerable<HandIdGrouped> ToHandIdsGrouped(PostflopDiagramCellDataProxy cell)
        {
            var group = cell.FilterGroup;
            return cell.GetHandsIds().Select(x => new HandIdGrouped { HandId = x, Group = group });
        }
    }
}
