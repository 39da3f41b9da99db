using ZenreVex.Model;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Told when the user picks in the HUD's menu another HUD profile for the table's game type,
    /// or another game type for the table.
    /// </summary>
    public interface ISwitchProfileDialogObserver
    {
        void OnProfileSwitched(GameTypeOption gameType, int profileId);
        void OnGameTypeSwitched(GameTypeOption gameType, int profileId);
    }
}
