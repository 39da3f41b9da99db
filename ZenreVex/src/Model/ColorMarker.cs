using System;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A colour the user marks players with, with what it stands for. A new marker is red with a
    /// new id.
    /// </summary>
    [ProtoContract]
    public class ColorMarker
    {
        [ProtoMember(1, IsRequired = true)]
        public Guid Id = Guid.NewGuid();

        [ProtoMember(2, IsRequired = true)]
        public string Color { get; set; } = "Red";

        [ProtoMember(3)]
        public string Description { get; set; }

        /// <summary>
        /// Players with this marker count as regulars.
        /// </summary>
        [ProtoMember(4)]
        public bool IsReg;
    }
}
