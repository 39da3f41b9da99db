using ProtoBuf;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// The options of one street of a 2.0 filter: its details and its rows of actions.
    /// </summary>
    [ProtoContract]
    public class StreetFilterOptions
    {
        [ProtoMember(1)]
        public Streets Street;

        [ProtoMember(2)]
        public StreetDetails StreetDetails;

        [ProtoMember(3)]
        public List<ActionList> Actions = new List<ActionList>();
    }
}
