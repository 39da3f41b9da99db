using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A hand of a list known by its database id only, loaded when shown. When the player in
    /// focus is to be detected by the filter, the list looks for the player who hit the filter
    /// (or its opportunities), optionally with the given action and pocket-hand cell.
    /// </summary>
    public class HandIdViewProps
    {
        public int HandId;
        public string Player;
        public bool DetectPlayerBasedOnFilter;
        public bool DetectPlayerIfHeHitedFilterOpps;
        public ActionTypes? DetectedByFilterPlayerHitedAction;
        public int? DetectedByFilterPlayerPocketHandCellNmb;
        public int FilterId;
        public Filter CustomFilter;
        public FilterGroup Group;
        public List<NoteGroup> NoteGroups;

        public static HandIdViewPropsBuilder Create(int handId)
        {
            return new HandIdViewPropsBuilder(handId);
        }

        /// <summary>
        /// One props per id, each set up by the same builder steps.
        /// </summary>
        public static List<HandIdViewProps> FromHandIds(IEnumerable<int> handIds, Action<HandIdViewPropsBuilder> setup)
        {
            return handIds.Select(x =>
            {
                var builder = new HandIdViewPropsBuilder(x);
                setup(builder);
                return builder.Build();
            }).ToList();
        }
    }
}
