/*
 * Holds the protobuf-net contract for an old saved filter: each ProtoMember number is that
 * member's field number in the file, so numbers must not change or be reused. Members with
 * initializers start out non-null, so a file that lacks a list, dictionary or nested object yields
 * an empty one rather than null.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// A filter as version 2.0 saved it (Config\Filters\*.filter); read only through
    /// ProtobufOldModel.Model and turned into ZenreVex.Model.Filter by FilterConverter.
    /// </summary>
    [ProtoContract]
    public class Filter
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public bool IsBase;

        [ProtoMember(4)]
        public List<StreetFilterOptions> Streets = new List<StreetFilterOptions>();

        /// <summary>
        /// IsRequired makes protobuf-net write the member even when it would otherwise be left out
        /// as a default.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public HandStrengthFilter HandStregth = new HandStrengthFilter();

        [ProtoMember(6)]
        public Dictionary<HandOptionParameters, double> HandOptions = new Dictionary<HandOptionParameters, double>();

        [ProtoMember(7)]
        public bool IsPostflopDiagramGroupsDefault;

        [ProtoMember(8)]
        public List<int> GroupsIds = new List<int>();

        [ProtoMember(9)]
        public bool IsBoardGroupsDefault;

        [ProtoMember(10)]
        public List<int> BoardGroupsIds = new List<int>();

        [ProtoMember(11)]
        public bool IsBetSizingGroupsDefault;

        [ProtoMember(12, IsRequired = true)]
        public ConfigBetSizing BetSizing = new ConfigBetSizing();

        [ProtoMember(13, IsRequired = true)]
        public BuildStatRules BuildStatRules = new BuildStatRules();
    }
}
