using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Opens the replayer on a hand, with the hands of the list it was opened from, the theme of
    /// the themes folder and the HUD over its table.
    /// </summary>
    public static class ReplayerService
    {
        public static ReplayerWindow ShowReplayer(ReplayerViewProps props)
        {
            var context = new ReplayerViewContext(props.Hand.ReplayerHandListProvider, props.Hand) { IsEditorsPreview = props.IsEditorsPreview };
            List<Hand> hands = context.LoadedHands?.Select(x => x.Hand).Where(x => x != null).ToList() ?? new List<Hand>();

            string themeDir = ReplayerProfile.GetThemeDir() ?? ReplayerPathProvider.ThemesDir + "\\Default";
            var viewModel = new ReplayerViewModel(hands, props.Hand.Hand, props.Hand.PlayerInFocus, ReplayerProfile.Load(themeDir));
            var window = new ReplayerWindow(viewModel);
            window.Show();
            new ReplayerHud(window, viewModel, props.HudProfile);
            return window;
        }
    }
}
