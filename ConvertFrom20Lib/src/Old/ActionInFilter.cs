using ProtoBuf;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// An action of a 2.0 filter. A parameter stored as -1 meant "no upper bound".
    /// </summary>
    [ProtoContract]
    public class ActionInFilter
    {
        [ProtoMember(1)]
        public ActionTypes Type;

        [ProtoMember(2)]
        public Dictionary<ActionParameters, double> Pars = new Dictionary<ActionParameters, double>();

        [ProtoMember(3)]
        public bool IsHerosAction;

        [ProtoMember(4, IsRequired = true)]
        public Positions Positions;

        [ProtoMember(5)]
        public List<FilterStatRange> StatRanges = new List<FilterStatRange>();

        [ProtoMember(6)]
        public bool IsStatRangesAppliedToLeftVillains;
    }
}
