using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// One sequence of actions on a street; the rows of a street are alternatives, any of which
    /// may match.
    /// </summary>
    [ProtoContract]
    public class ActionRow
    {
        [ProtoMember(1)]
        public List<ActionInFilter> Actions { get; set; } = new List<ActionInFilter>();
    }
}
