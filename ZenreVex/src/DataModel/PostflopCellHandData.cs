using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand in a postflop diagram: the filter group it hit, on a board of one board group (0
    /// for none). HandId is the hand's id in the database, 0 for a hand not stored there.
    /// </summary>
    [ProtoContract]
    public struct PostflopCellHandData
    {
        [ProtoMember(1)]
        public int HandId;

        [ProtoMember(2)]
        public int FilterGroupId;

        [ProtoMember(3)]
        public int BoardGroupId;

        [ProtoMember(4)]
        public bool VsHero;

        [ProtoMember(5)]
        public ushort DateHash;

        [ProtoMember(6)]
        public int BetSizingId;

        [ProtoMember(7)]
        public float ActionProfit;

        [ProtoMember(8)]
        public bool VillainRaisedOrBet;
    }
}
