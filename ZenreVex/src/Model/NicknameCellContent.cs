using ProtoBuf;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the player's nickname. It is no statistic, so it stays after a fold and on
    /// tables where statistics are not allowed.
    /// </summary>
    [ProtoContract]
    public class NicknameCellContent : SystemStatCellContent, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
    {
    }
}
