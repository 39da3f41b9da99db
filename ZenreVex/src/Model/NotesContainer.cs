using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Stat page item that lists the player's notes of one note group.
    /// </summary>
    [ProtoContract]
    public class NotesContainer : ProtoObject
    {
        /// <summary>
        /// Id of the shown NoteGroup.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id;

        [ProtoMember(2)]
        public string NoteGroupTitle;
    }
}
