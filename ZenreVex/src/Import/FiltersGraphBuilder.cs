/*
 * Arranges a flat list of filters into trees of FiltersGraphNode, where a node's children are
 * filters the cache reports as subfilters of it. The constructor sorts a copy of the input with
 * SubfilterComparer, and both build passes walk that order. Each pass nulls a filter's slot once a
 * node claims it, so within one build it is placed under at most one parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Hud.FilterToolTip;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public class FiltersGraphBuilder
    {
        private readonly List<Filter> filtersStaticOrder;
        private readonly SubfiltersCache subfiltersCache;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphBuilder(List<Filter> filters)
        {
            subfiltersCache = new SubfiltersCache(filters);
            filtersStaticOrder = filters.ToList();
            filtersStaticOrder.Sort(new SubfilterComparer(subfiltersCache));
        }

        /// <summary>
        /// ToList forces the lazy root enumeration here. FiltersCount still counts claimed filters,
        /// because their entries are nulled rather than removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraph BuildGraph() => new FiltersGraph
        {
            RootNodes = BuildRootNodes(filtersStaticOrder).ToList(),
            FiltersCount = filtersStaticOrder.Count
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<FiltersGraphNode> BuildRootNodes(List<Filter> filters)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                Filter subfitler = filters[i];
                if (subfitler is null)
                    continue;

                var root = new FiltersGraphNode(subfitler, null, new FilterCheckProxyConverter().Convert(subfitler));

                List<Filter> subfilters = new List<Filter>();
                // Only later positions are scanned, since the sort puts a filter's subfilters
                // after it. Example: A, B and C have 0, 1 and 2 parents, and C is a subfilter of
                // both A and B. Root A claims B and C here, and BuildSubTree then moves C under B.
                for (int j = i + 1; j < filters.Count; j++)
                {
                    Filter child = filters[j];
                    if (child is null || !subfiltersCache.IsSubFilter(child, subfitler))
                        continue;

                    subfilters.Add(child);
                    filters[j] = null;
                }

                if (subfilters.Count > 0)
                    BuildSubTree(subfilters, root);

                yield return root;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildSubTree(List<Filter> filters, FiltersGraphNode node)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                Filter filterInfo = filters[i];
                if (filterInfo is null)
                    continue;

                var childNode = new FiltersGraphNode
                {
                    Filter = filterInfo,
                    ParentNode = node,
                    FilterCheckProxy = new FilterCheckProxyConverter().Convert(filterInfo)
                };

                // The child joins the Case list when the cache flags the pair as requiring the hit
                // case. Otherwise it joins the Opp list.
                if (subfiltersCache.RequiresHitCase(filterInfo, node.Filter))
                    node.ChildNodesCase.Add(childNode);
                else
                    node.ChildNodesOpp.Add(childNode);

                List<Filter> childFilters = new List<Filter>();
                for (int j = i + 1; j < filters.Count; j++)
                {
                    var childFilter = filters[j];
                    if (childFilter is null || !subfiltersCache.IsSubFilter(childFilter, filterInfo))
                        continue;

                    childFilters.Add(childFilter);
                    // Nulling the slot in the shared list makes the outer loop skip the filter.
                    // Each filter therefore lands under the earliest earlier sibling that claims
                    // it.
                    filters[j] = null;
                }

                BuildSubTree(childFilters, childNode);
            }
        }
    }
}
