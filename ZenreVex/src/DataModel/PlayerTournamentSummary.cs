using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// How one tournament went for a player. Amounts are in the tournament's currency; Prize
    /// includes the bounties won.
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummary
    {
        [ProtoMember(1)]
        public long TournamentId;

        [ProtoMember(2)]
        public DateTime DateStart;

        [ProtoMember(3)]
        public double Prize;

        [ProtoMember(4)]
        public double Bounties;

        [ProtoMember(5)]
        public int RebuysCount;

        [ProtoMember(6)]
        public int HandsCount;

        /// <summary>
        /// The buy-in with rake for the entry and each rebuy; null while the buy-in is unknown.
        /// </summary>
        public double? TotalMoneyInvested(TournamentInfo tournamentInfo)
        {
            return tournamentInfo.BuyIn * (1 + RebuysCount);
        }
    }
}
