using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the postflop diagram of a filter: the share of the player's hands in each of
    /// the filter's hand groups.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramCellContent : ProtoObject, IFilterContainer, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public bool IsVertical;

        /// <summary>
        /// When set, ShowWeakHandsPercent of this cell is used instead of the common diagram
        /// setting.
        /// </summary>
        [ProtoMember(3)]
        public bool HasPersonalOptions;

        [ProtoMember(4)]
        public bool ShowWeakHandsPercent;

        public bool IsOptionsPersonal() => HasPersonalOptions;

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (FilterId != 0)
                yield return FilterId;
        }
    }
}
