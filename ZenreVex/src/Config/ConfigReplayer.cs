using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// Settings of the replayer.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigReplayer : SingleFileObject<ConfigReplayer>
    {
        private static ConfigReplayer _i;

        public static ConfigReplayer I => _i ?? (_i = new ConfigReplayer().Load());

        /// <summary>
        /// Bets and stacks are shown in big blinds.
        /// </summary>
        [ProtoMember(1)]
        public bool ShowBbsInsteadOfAmounts;

        /// <summary>
        /// The HUD over the replayer is laid out as over the real table of the hand.
        /// </summary>
        [ProtoMember(2)]
        public bool SynscronizeHUDWithRealGame;
    }
}
