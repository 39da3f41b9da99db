using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ClientServerCommon
{
    /// <summary>
    /// The user's subscription: until when it runs and the highest stakes it covers (big blinds
    /// and buy-ins in cents).
    /// </summary>
    [ProtoContract]
    public class SubscriptionInfo
    {
        [ProtoMember(1)]
        public bool IsActive;

        [ProtoMember(2)]
        public DateTime DateEnds;

        [ProtoMember(3)]
        public int NlCashMaxBb;

        [ProtoMember(4)]
        public int LimCashMaxBb;

        [ProtoMember(5)]
        public int MaxBuyinInCents;

        /// <summary>
        /// A subscription bound to nicknames covers only the players in BoundNicknames.
        /// </summary>
        [ProtoMember(6)]
        public bool IsBoundToNickname;

        [ProtoMember(7)]
        public List<NicknameRoom> BoundNicknames;
    }
}
