using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// One condition of a hand-strength expression: board textures and what the hand makes, per
    /// street. A mask of 0 sets no condition on that street.
    /// </summary>
    [ProtoContract]
    public class HandStrengthCardCell : ProtoObject
    {
        [ProtoMember(1)]
        public FlopBoard FlopBoardMask;

        [ProtoMember(2)]
        public TurnBoard TurnBoardMask;

        [ProtoMember(3)]
        public RiverBoard RiverBoardMask;

        [ProtoMember(4)]
        public HandValues FlopHandValueMask;

        [ProtoMember(5)]
        public HandValues TurnHandValueMask;

        [ProtoMember(6)]
        public HandValues RiverHandValueMask;

        internal bool HasBoardConditions => FlopBoardMask != 0 || TurnBoardMask != 0 || RiverBoardMask != 0;

        internal bool HasHandValueConditions => FlopHandValueMask != 0 || TurnHandValueMask != 0 || RiverHandValueMask != 0;
    }
}
