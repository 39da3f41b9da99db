using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The preflop range chart: its cell colours, which alternative ranges it shows where, and the
    /// user's groups of the restricted range.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigPreflopDiagram : SingleFileObject<ConfigPreflopDiagram>
    {
        private static ConfigPreflopDiagram _i;

        public static ConfigPreflopDiagram I => _i ?? (_i = new ConfigPreflopDiagram().Load());

        /// <summary>
        /// Background of suited hands and pairs.
        /// </summary>
        [ProtoMember(1)]
        public string SuitBackground = "#E4E4E4";

        [ProtoMember(2)]
        public string OffsuitBackground = "#F4F4F4";

        [ProtoMember(3)]
        public bool DisplayAlternativeRangeInHUD;

        [ProtoMember(4)]
        public bool DisplayAlternativeRangeInPopups = true;

        [ProtoMember(5)]
        public bool DisplayAlternativeRangeInStatInfo = true;

        [ProtoMember(6)]
        public bool SeparateAlternativeRangeInStatInfo;

        [ProtoMember(7)]
        public bool ExcludeIfFacedRaiseOrBetInHudPopups;

        [ProtoMember(8)]
        public bool ExcludeIfFacedRaiseOrBetInRangeResearch;

        [ProtoMember(9)]
        public List<PreflopRangeGroup> RangeGroups = new List<PreflopRangeGroup>();

        /// <summary>
        /// The groups a restricted range is split into, in the order they are listed.
        /// </summary>
        public static List<PreflopRangeGroup> PreflopRangeGroups => I.RangeGroups;
    }
}
