using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The popups opened on stats: how their hand lists are grouped, and which of their sections
    /// stay expanded.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigPopupsOnStats : SingleFileObject<ConfigPopupsOnStats>
    {
        private static ConfigPopupsOnStats _i;

        public static ConfigPopupsOnStats I => _i ?? (_i = new ConfigPopupsOnStats().Load());

        /// <summary>
        /// Fewer hands are all listed, each in its own group.
        /// </summary>
        [ProtoMember(1)]
        public int MinHandsCountToGroup = 10;

        /// <summary>
        /// More hands are not listed at all.
        /// </summary>
        [ProtoMember(2)]
        public int MaxHandsCountToGroup = 1000;

        [ProtoMember(3)]
        public int HandsPerGroup = 5;

        [ProtoMember(4)]
        public bool IsBetSizingsExpanded { get; set; }
    }
}
