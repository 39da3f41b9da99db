using System.Globalization;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// One bet-sizing split of a filter's stat: actions of ActionType in HandStage whose amount
    /// lies in AmountRange and the effective stack in StacksizeToXRange, both in the unit chosen
    /// by ToPot, InBB, InM or ToPrevAction.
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

        /// <summary>
        /// Short key of the option in the stored stats, taken from its conditions (not from its
        /// description), so equal conditions always get the same key and changed conditions a new
        /// one. Within 1..255, as the per-option records of the stats keep it in a byte
        /// (CasesOppsNextData.Id); never 0, which stands for "no bet sizing".
        /// </summary>
        public short IdShort
        {
            get
            {
                string key = string.Join("|",
                    ActionType, HandStage,
                    AmountRange?.Left.ToString("R", CultureInfo.InvariantCulture), AmountRange?.Right.ToString("R", CultureInfo.InvariantCulture),
                    StacksizeToXRange?.Left.ToString("R", CultureInfo.InvariantCulture), StacksizeToXRange?.Right.ToString("R", CultureInfo.InvariantCulture),
                    IsAllin, NotAllin, ToPot, InBB, InM, ToPrevAction);

                // FNV-1a, folded to 8 bits; string.GetHashCode differs between runs.
                uint hash = 2166136261;
                foreach (char c in key)
                {
                    hash ^= c;
                    hash *= 16777619;
                }

                short id = (short)((hash ^ (hash >> 8) ^ (hash >> 16) ^ (hash >> 24)) & 0xFF);
                return id == 0 ? (short)1 : id;
            }
        }

        public override string ToString() => Description;
    }
}
