using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// The filters to check, each under the broader filters that contain it, so a hand is checked
    /// against a subfilter only when it went far enough along its parent: the children on the
    /// hit branch (ChildNodesCase) need the parent's case, the others its opportunity.
    /// </summary>
    public class FiltersGraph
    {
        public List<FiltersGraphNode> RootNodes { get; set; }

        public int FiltersCount { get; set; }

        /// <summary>
        /// Checks the player's hand against the graph's filters and hands over each check that
        /// found an opportunity.
        /// </summary>
        public void Check(Hand hand, PlayerInHand player, Action<Filter, CheckFilterData> onOpportunity)
        {
            foreach (FiltersGraphNode node in RootNodes)
                Check(node, hand, player, onOpportunity);
        }

        private static void Check(FiltersGraphNode node, Hand hand, PlayerInHand player, Action<Filter, CheckFilterData> onOpportunity)
        {
            CheckFilterData data = node.FilterCheckProxy.Check(hand, player);
            if (!data.HitCaseOpp.Opp)
                return;

            onOpportunity(node.Filter, data);
            IEnumerable<FiltersGraphNode> children = data.HitCaseOpp.Case ? node.ChildNodes : node.ChildNodesOpp;
            foreach (FiltersGraphNode child in children.ToList())
                Check(child, hand, player, onOpportunity);
        }
    }
}
