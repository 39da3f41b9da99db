using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the player's stack size in big blinds.
    /// </summary>
    [ProtoContract]
    public class StacksizeCellContent : SystemStatCellContent
    {
    }
}
