/*
 * Wraps one filter id, serialized by protobuf-net under field tag 1.
 */
namespace ZenreVex.Model
{
    [ProtoBuf.ProtoContract()]
    public class FilterContainer
    {
        [ProtoBuf.ProtoMember(1)]
        public int FilterId;
    }
}
