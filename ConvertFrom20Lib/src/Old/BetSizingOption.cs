using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// A 2.0 bet sizing option. Its members carry the same numbers as those of
    /// ZenreVex.Model.BetSizingOption, so FilterConverter copies it by writing it with the old
    /// model and reading it back as the current type.
    /// </summary>
    [ProtoContract]
    public class BetSizingOption
    {
        [ProtoMember(1, IsRequired = true)]
        public ActionTypes ActionType;

        [ProtoMember(2, IsRequired = true)]
        public HandStage HandStage;

        [ProtoMember(3)]
        public string Description;

        [ProtoMember(4)]
        public Range AmountRange;

        [ProtoMember(5)]
        public Range StacksizeToXRange;

        [ProtoMember(6)]
        public bool IsAllin;

        [ProtoMember(7)]
        public bool NotAllin;

        [ProtoMember(8)]
        public bool ToPot;

        [ProtoMember(9)]
        public bool InBB;

        [ProtoMember(10)]
        public bool InM;

        [ProtoMember(11)]
        public bool ToPrevAction;
    }
}
