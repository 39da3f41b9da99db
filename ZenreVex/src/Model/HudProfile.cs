using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved HUD layout shown over the poker tables.
    /// </summary>
    [ProtoContract]
    public class HudProfile : MultiEntity
    {
        [ProtoMember(1)]
        public Popup Popup;
    }
}
