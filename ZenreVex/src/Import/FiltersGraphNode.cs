/*
 * A tree node for one filter, holding its parent and two child lists that split its children into
 * case and opp branches. Search, descendant enumeration and printing all recurse depth-first. Each
 * visits a node before its children, and case children before opp children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class FiltersGraphNode
    {
        public Filter Filter;
        public FilterCheckProxy FilterCheckProxy;
        public FiltersGraphNode ParentNode;
        public int IndexInParentNode;

        public List<FiltersGraphNode> ChildNodesCase;
        public List<FiltersGraphNode> ChildNodesOpp;

        public IEnumerable<FiltersGraphNode> ChildNodes
        {
            // Union yields case children first, then opp children. It skips any node already
            // yielded under default equality.
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get => ChildNodesCase.Union(ChildNodesOpp);
        }

        public bool HasChildNodesCase
        {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get => ChildNodesCase.Count > 0;
        }

        public bool HasChildNodesOpp
        {
            [MethodImpl(MethodImplOptions.NoInlining)] 
            get => ChildNodesOpp.Count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsNodeFor(Filter filter) => Filter == filter;

        /// <summary>
        /// Reads Filter.Name directly, so a node with a null Filter throws here, unlike ToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsNodeFor(string filterName) => Filter.Name == filterName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(Filter filter) => FindNode(x => x.IsNodeFor(filter));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(string filterName) => FindNode(x => x.IsNodeFor(filterName));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(Func<FiltersGraphNode, bool> predicate)
        {
            // Pre-order search. It returns this node if it matches, otherwise the first match from
            // the first child subtree that has one, or null when none does.
            if (predicate(this))
                return this;

            foreach (var child in ChildNodes)
            {
                var result = child.FindNode(predicate);
                if (result != null)
                    return result;
            }

            return null;
        }

        public IEnumerable<FiltersGraphNode> AllChildNodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Lazily yields every descendant in pre-order, excluding this node itself.
                foreach (FiltersGraphNode childNode in ChildNodes)
                {
                    yield return childNode;

                    foreach (FiltersGraphNode subNode in childNode.AllChildNodes)
                        yield return subNode;
                }
            }
        }

        /// <summary>
        /// A linear scan of the descendants only, so a node never contains itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(FiltersGraphNode node) => AllChildNodes.Contains(node);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print(StringBuilder sb, string prefix, bool? isCase)
        {
            // A null isCase prints the line without a branch tag, while children are always
            // tagged. Example: node A with one case child B and prefix "" prints "A -> 1, 0" and
            // then "\t[case] B -> 0, 0".
            if (isCase.HasValue)
                sb.AppendLine(
                    $"{prefix}{(isCase.Value ? "[case]" : "[opp]")} {Filter.Name} -> {ChildNodesCase.Count}, {ChildNodesOpp.Count}");
            else
                sb.AppendLine(prefix + Filter.Name + $" -> {ChildNodesCase.Count}, {ChildNodesOpp.Count}");

            foreach (var childNode in ChildNodesCase)
                childNode.Print(sb, "\t" + prefix, true);

            foreach (var childNode in ChildNodesOpp)
                childNode.Print(sb, "\t" + prefix, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => Filter?.Name;
    }
}
