/*
 * Protobuf contract for one stored note, holding its id, group, box content, write time and filter
 * id. The member numbers fix the wire format, so they must stay unchanged.
 */
using System;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    [Serializable]
    public class Note
    {
        [ProtoMember(1)]
        public Guid Id;
        [ProtoMember(2)]
        public Guid NoteGroupId;
        [ProtoMember(3, IsRequired = false)]
        public string NoteGroupName;
        [ProtoMember(4)]
        public NoteBoxData NoteBoxData;
        [ProtoMember(5)]
        public DateTime DateWritten;
        [ProtoMember(6)]
        public int FilterId;
    }
}
