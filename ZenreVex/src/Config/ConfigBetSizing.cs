using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// A filter's bet sizing options: the bet sizes its stat is split by.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigBetSizing
    {
        /// <summary>
        /// Keeps the options but leaves their stats uncounted.
        /// </summary>
        [ProtoMember(1)]
        public bool DoNotCalculateBetSizingStats;

        [ProtoMember(2)]
        public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();
    }
}
