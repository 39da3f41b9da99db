using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved profile of a player type (MultiEntity tag 15).
    /// </summary>
    [ProtoContract]
    public class PlayerTypeProfile : MultiEntity
    {
    }
}
