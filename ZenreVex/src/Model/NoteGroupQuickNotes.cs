using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The quick notes offered for one note group, in menu order.
    /// </summary>
    [ProtoContract]
    public class NoteGroupQuickNotes
    {
        [ProtoMember(1)]
        public Guid GroupId;

        [ProtoMember(2)]
        public List<QuickNote> QuickNotes = new List<QuickNote>();
    }
}
