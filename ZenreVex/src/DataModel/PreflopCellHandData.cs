using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand in a preflop diagram: the cell of the player's hole cards and how he acted.
    /// HandId is the hand's id in the database, 0 for a hand not stored there.
    /// </summary>
    [ProtoContract]
    public struct PreflopCellHandData
    {
        [ProtoMember(1)]
        public int HandId;

        [ProtoMember(2)]
        public byte CellNmb;

        [ProtoMember(3)]
        public bool IsRaise;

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
