using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved popup opened on a player, or from a cell that has it assigned.
    /// </summary>
    [ProtoContract]
    public class PopupProfile : MultiEntity
    {
        [ProtoMember(1)]
        public Popup Popup;
    }
}
