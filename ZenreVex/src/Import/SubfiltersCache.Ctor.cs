using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class SubfiltersCache
    {
        /// <summary>
        /// A filter is a subfilter of another (its parent) when it goes the parent's whole line
        /// street by street, each of its actions within the parent's (ActionInFilter.Overlaps), and
        /// the parent sets no other condition on the hand than the subfilter does. A subfilter
        /// that goes on past the parent's last action (the stat's action) needs the parent's case;
        /// one of the same length only its opportunity. Of two filters alike, the later one is the
        /// subfilter.
        /// </summary>
        public SubfiltersCache(List<Filter> filters)
        {
            int count = filters.Count;
            filtersIndices = new Dictionary<Filter, int>();
            for (int i = 0; i < count; i++)
                filtersIndices[filters[i]] = i;

            List<List<ActionInFilter>>[] lines = filters.Select(GetLine).ToArray();
            isSubFilterTable = new bool[count][];
            isOppFilterTable = new bool[count][];
            parentFiltersCounts = new int[count];
            childFiltersCounts = new int[count];
            for (int i = 0; i < count; i++)
            {
                isSubFilterTable[i] = new bool[count];
                isOppFilterTable[i] = new bool[count];
            }

            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    if (i == j || !IsSubFilter(filters[i], lines[i], filters[j], lines[j], out bool requiresHitCase))
                        continue;
                    if (j > i && IsSubFilter(filters[j], lines[j], filters[i], lines[i], out _))
                        continue;

                    isSubFilterTable[i][j] = true;
                    isOppFilterTable[i][j] = requiresHitCase;
                    parentFiltersCounts[i]++;
                    childFiltersCounts[j]++;
                }
            }
        }

        /// <summary>
        /// The filter's actions street by street; null when a street has more than one row, since
        /// such a filter is compared with no other.
        /// </summary>
        private static List<List<ActionInFilter>> GetLine(Filter filter)
        {
            var line = new List<List<ActionInFilter>>();
            foreach (StreetFilterOptions street in filter.Streets.OrderBy(x => x.Street))
            {
                List<ActionRow> rows = (street.ActionRows ?? new List<ActionRow>()).Where(x => x?.Actions != null && x.Actions.Count > 0).ToList();
                if (rows.Count > 1)
                    return null;

                List<ActionInFilter> actions = rows.Count == 0 ? new List<ActionInFilter>() : rows[0].Actions;
                actions.ForEach(x => x.PrepareToOverlapCheking());
                line.Add(actions);
            }

            return line;
        }

        private static bool IsSubFilter(Filter child, List<List<ActionInFilter>> childLine, Filter parent, List<List<ActionInFilter>> parentLine, out bool requiresHitCase)
        {
            requiresHitCase = false;
            if (childLine == null || parentLine == null || parentLine.Count == 0 || parentLine.Count > childLine.Count || !HasNoOwnConditions(parent, child))
                return false;

            // The parent's line ends with its stat's action.
            List<ActionInFilter> parentLast = parentLine[parentLine.Count - 1];
            if (parentLast.Count == 0 || !parentLast[parentLast.Count - 1].IsPlayersAction)
                return false;

            List<StreetFilterOptions> parentStreets = parent.Streets.OrderBy(x => x.Street).ToList();
            List<StreetFilterOptions> childStreets = child.Streets.OrderBy(x => x.Street).ToList();
            for (int s = 0; s < parentLine.Count; s++)
            {
                if (parentStreets[s].Street != childStreets[s].Street || parentStreets[s].StreetDetails != null && childStreets[s].StreetDetails == null)
                    return false;

                List<ActionInFilter> p = parentLine[s];
                List<ActionInFilter> c = childLine[s];
                bool isLast = s == parentLine.Count - 1;
                if (isLast ? c.Count < p.Count : c.Count != p.Count)
                    return false;
                for (int a = 0; a < p.Count; a++)
                {
                    if (!p[a].Overlaps(c[a]))
                        return false;
                }
            }

            requiresHitCase = childLine.Sum(x => x.Count) > parentLine.Sum(x => x.Count);
            return true;
        }

        /// <summary>
        /// The parent's conditions on the hand, its cards and its streets' starts are none, or the
        /// child's too.
        /// </summary>
        private static bool HasNoOwnConditions(Filter parent, Filter child)
        {
            bool sameOptions = parent.HandOptions == null || parent.HandOptions.All(x => child.HandOptions != null && child.HandOptions.TryGetValue(x.Key, out double value) && value == x.Value);
            HandStrengthFilter strength = parent.HandStregth;
            bool noStrength = strength == null || strength.IsFullPreflopRange && (strength.Card == null || strength.Card.IsEmpty);
            bool noDetails = parent.Streets.All(x => x.StreetDetails == null || x.StreetDetails.InitialPlayersCountRange == null && x.StreetDetails.InitialPotRange == null);
            return sameOptions && noStrength && noDetails;
        }
    }
}
