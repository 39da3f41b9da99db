using System;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A hand linked from a note, by its id in the database.
    /// </summary>
    [ProtoContract]
    [Serializable]
    public class NotedHand
    {
        [ProtoMember(1)]
        public int HandId;

        public override string ToString()
        {
            return $"{nameof(NotedHand)} {nameof(HandId)} = {HandId}";
        }
    }
}
