/*
 * Defines a cell's font, alignment and background settings as a protobuf-net contract with
 * numbered fields.
 */
using System.Windows;

using ProtoBuf;

using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    [ProtoContract]
    public class CellStyle
    {
        /// <summary>
        /// Serialized data keys on these tag numbers, so renumbering them breaks reading previously
        /// saved styles.
        /// </summary>
        [ProtoMember(1)]
        public Templatable<FontOptions> FontOptions;

        [ProtoMember(2)]
        public VerticalAlignment VerticalAlignment;

        [ProtoMember(3)]
        public HorizontalAlignment HorizontalAlignment;

        [ProtoMember(4)]
        public Templatable<CellBackground> Background;
    }
}
