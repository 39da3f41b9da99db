using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Stat page item that lists hands of the player.
    /// </summary>
    [ProtoContract]
    public class HandsContainer : ProtoObject
    {
    }
}
