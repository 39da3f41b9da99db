using ClientServerCommon;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Reads what a room's table window title tells about the table: its name and game.
    /// </summary>
    public interface ITableTitleDataHelper
    {
        TableTitleData GetData(string tableTitle);
    }
}
