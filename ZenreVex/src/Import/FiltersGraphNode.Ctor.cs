/*
 * Both constructors leave the case and opp child lists empty rather than null. The second
 * constructor chains to the first, so the lists exist before the filter, parent and check proxy
 * are set.
 */
using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class FiltersGraphNode
    {
        public FiltersGraphNode()
        {
            ChildNodesCase = new List<FiltersGraphNode>();
            ChildNodesOpp = new List<FiltersGraphNode>();
        }

        public FiltersGraphNode(Filter filter, FiltersGraphNode parentNode, FilterCheckProxy filterCheckProxy) : this()
        {
            Filter = filter;
            ParentNode = parentNode;
            FilterCheckProxy = filterCheckProxy;
        }
    }
}
