using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// The export dialog's weight groups: WeightGroups for the simple formats, CrevWeightGroups for
    /// CardrunnersEV, which groups weights its own way.
    /// </summary>
    [ProtoContract]
    public class ExportPreflopRangeDialogState
    {
        [ProtoMember(1)]
        public List<Range> WeightGroups = new List<Range>();

        [ProtoMember(2)]
        public List<Range> CrevWeightGroups = new List<Range>();
    }
}
