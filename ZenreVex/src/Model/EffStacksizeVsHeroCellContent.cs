using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the effective stack size between the player and the hero.
    /// </summary>
    [ProtoContract]
    public class EffStacksizeVsHeroCellContent : SystemStatCellContent
    {
    }
}
