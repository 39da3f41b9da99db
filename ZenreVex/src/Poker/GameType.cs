using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Kind of game a set of statistics is kept for: game, limit, cash or tournament, and the
    /// ranges of players in hand, table size and big blind amount.
    /// </summary>
    [ProtoContract]
    public class GameType
    {
        [ProtoMember(1)]
        public bool IsHoldem;

        [ProtoMember(2)]
        public bool IsOmaha;

        [ProtoMember(3)]
        public bool IsNoLimit;

        [ProtoMember(4)]
        public bool IsLimit;

        [ProtoMember(5)]
        public bool IsPotLimit;

        /// <summary>
        /// Stands for both no limit and pot limit; the view model clears the three flags above
        /// when it is set.
        /// </summary>
        [ProtoMember(6)]
        public bool IsNoLimitOrPotLimit;

        [ProtoMember(7)]
        public bool IsCash;

        [ProtoMember(8)]
        public bool IsTourney;

        [ProtoMember(9)]
        public bool IsZoom;

        [ProtoMember(10)]
        public bool IsCap;

        [ProtoMember(11)]
        public Range PlayersInHandRange;

        [ProtoMember(12)]
        public Range TableSizeRange;

        [ProtoMember(13)]
        public Range BBAmountRange;
    }
}
