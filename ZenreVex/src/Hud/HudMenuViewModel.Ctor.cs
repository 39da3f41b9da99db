using System;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    public partial class HudMenuViewModel
    {
        /// <summary>
        /// The menu of one table's HUD: its switches show the settings as they are.
        /// </summary>
        public HudMenuViewModel(GameTypeOption gameType, int hudProfileId, ISwitchProfileDialogObserver observer, IntPtr tableHwnd)
        {
            TableHwnd = tableHwnd;
            isPopupsDisabled = ConfigHudGeneral.I.DisablePopups;
            isHudLocked = ConfigHudGeneral.I.IsHudLocked;
            switchDialog = new SwitchGametypeProfileDialogViewModel<HudProfile>(gameType, hudProfileId, observer);
        }
    }
}
