using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// One cell of a 2.0 hand strength expression: board masks of the three streets and a hand
    /// value mask that applies to HandValueStreet (none when that is null).
    /// </summary>
    [ProtoContract]
    public class HandStrengthFilterCell
    {
        [ProtoMember(1)]
        public FlopBoard FlopBoardMask;

        [ProtoMember(2)]
        public TurnBoard TurnBoardMask;

        [ProtoMember(3)]
        public RiverBoard RiverBoardMask;

        [ProtoMember(4)]
        public Streets? HandValueStreet;

        [ProtoMember(5)]
        public HandValues HandValueMask;
    }
}
