using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Colour a value is shown in while it lies in Range.
    /// </summary>
    [ProtoContract]
    public class ColorRange
    {
        [ProtoMember(1)]
        public Range Range;

        [ProtoMember(2)]
        public string Color;
    }
}
