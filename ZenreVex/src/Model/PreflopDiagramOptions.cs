using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// A preflop range diagram of a filter, drawn in one of the allowed sizes (SizeId).
    /// </summary>
    [ProtoContract]
    public class PreflopDiagramOptions : ProtoObject, IFilterContainer, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public int SizeId;

        public PreflopDiagramOptions()
        {
        }

        public PreflopDiagramOptions(int filterId)
        {
            FilterId = filterId;
        }

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (FilterId != 0)
                yield return FilterId;
        }
    }
}
