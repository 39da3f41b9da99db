/*
 * Builds the HUD menu and fills its checkbox, button and label texts from the Hud resource
 * strings.
 */
namespace ZenreVex.Hud
{
    public partial class HudMenuView
    {
        public HudMenuView()
        {
            // This creates the named controls, so it must come before the text assignments.
            InitializeComponent();
            LockHudCheckBox.Content = Properties.Hud.LockHud;
            DisablePopupsCheckBox.Content = Properties.Hud.DisablePopups;
            LastHandsButton.Content = Properties.Hud.LastHands;
            HudProfileText.Text = Properties.Hud.HudProfile;
            GameTypeText.Text = Properties.Hud.GameType;
        }
    }
}
