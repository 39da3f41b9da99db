using ProtoBuf;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// The bet sizing options of a 2.0 filter.
    /// </summary>
    [ProtoContract]
    public class ConfigBetSizing
    {
        [ProtoMember(1)]
        public bool DoNotCalculateBetSizingStats;

        [ProtoMember(2)]
        public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();
    }
}
