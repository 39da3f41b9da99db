using System;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// Border of a cell, badge or stat page: its colour and its width. A new instance is no border
    /// (no colour, width 0). Saved inside the entities, so the member numbers must stay fixed.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BorderOptions
    {
        /// <summary>
        /// A colour name or #code, as FontOptions.Foreground.
        /// </summary>
        [ProtoMember(1)]
        public string BorderBrush { get; set; }

        /// <summary>
        /// Width of each drawn side.
        /// </summary>
        [ProtoMember(2)]
        public double EdgeValue { get; set; }
    }
}
