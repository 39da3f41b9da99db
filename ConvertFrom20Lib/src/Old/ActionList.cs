using ProtoBuf;
using System.Collections.Generic;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// One row of actions of a 2.0 street; protobuf cannot store a list of lists directly, so
    /// each row is wrapped.
    /// </summary>
    [ProtoContract]
    public class ActionList
    {
        [ProtoMember(1)]
        public List<ActionInFilter> List = new List<ActionInFilter>();
    }
}
