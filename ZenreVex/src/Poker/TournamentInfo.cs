using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// What is known of one tournament, from its hands and its summary. Amounts are in the
    /// tournament's currency; BuyIn includes the rake, and unknown values stay null.
    /// </summary>
    [ProtoContract]
    public class TournamentInfo
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public Rooms Room { get; set; }

        [ProtoMember(3)]
        public double? BuyIn { get; set; }

        [ProtoMember(4)]
        public double? Rake { get; set; }

        [ProtoMember(5)]
        public Currencies Currency { get; set; }

        [ProtoMember(6)]
        public bool? IsMtt { get; set; }

        [ProtoMember(7)]
        public int TableSize { get; set; }

        [ProtoMember(8)]
        public int TotalPlayers { get; set; }

        [ProtoMember(9)]
        public double? InitialStacksizeInBb { get; set; }

        [ProtoMember(10)]
        public bool HasBounty { get; set; }

        /// <summary>
        /// Half the field doubles its buy-in (e.g. Fifty50, SNG Double).
        /// </summary>
        [ProtoMember(11)]
        public bool IsDoubleOrNothing { get; set; }

        [ProtoMember(12)]
        public bool IsOmaha { get; set; }

        [ProtoMember(13)]
        public bool IsLimit { get; set; }

        /// <summary>
        /// Name of a special tournament kind; null for an ordinary one.
        /// </summary>
        [ProtoMember(14)]
        public string UniqueTournamentName { get; set; }
    }
}
