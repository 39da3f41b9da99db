using System.Windows;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class MainPopupWindowExtensions
    {
        /// <summary>
        /// A left click on the window opens the player's main popup; the release of a drag that
        /// moved the window is handled and opens nothing.
        /// </summary>
        public static T ToOpenMainPopupOnClickWithoutMove<T>(this T wnd, NicknameRoom player, GameTypeOption gameTypeOption,
            StatisticsViewContext context, Hand currentHand) where T : Window
        {
            WindowAttachedProperties.AfterMoving(wnd, () => wnd.MouseLeftButtonUp += (s, e) =>
            {
                if (e.Handled)
                    return;

                StatisticsPopupService.ShowMainPopup(player.Nickname, player.Room, gameTypeOption,
                    context.Clone(c =>
                    {
                        c.IsStatsPopup = false;
                        c.IsAssignedPopup = false;
                    }),
                    currentHand);
            });
            return wnd;
        }
    }
}
