using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the player's effective stack size.
    /// </summary>
    [ProtoContract]
    public class EffStacksizeCellContent : SystemStatCellContent
    {
    }
}
