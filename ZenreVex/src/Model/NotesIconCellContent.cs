using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the icon that opens the player's notes. It is no statistic, so it stays after a
    /// fold and on tables where statistics are not allowed.
    /// </summary>
    [ProtoContract]
    public class NotesIconCellContent : ProtoObject, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
    {
    }
}
