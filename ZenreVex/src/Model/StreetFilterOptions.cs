using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The conditions of a filter on one street: its details and the rows of actions.
    /// </summary>
    [ProtoContract]
    public class StreetFilterOptions
    {
        [ProtoMember(1, IsRequired = true)]
        public Streets Street { get; set; }

        [ProtoMember(2)]
        public StreetDetails StreetDetails;

        [ProtoMember(3)]
        public List<ActionRow> ActionRows { get; set; } = new List<ActionRow>();
    }
}
