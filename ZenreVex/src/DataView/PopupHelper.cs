/*
 * The two attached properties are stored on the window itself, so any code holding the window can
 * read them back with GetValue and the property fields.
 */
using System.Windows;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Marks a popup window: whether it is a player's main popup, and whose.
    /// </summary>
    public static class PopupHelper
    {
        /// <summary>
        /// Defaults to false, so a window never passed to SetIsMainPopup reads as not being a main
        /// popup.
        /// </summary>
        public static readonly DependencyProperty IsMainPopupProperty = DependencyProperty.RegisterAttached(
            "IsMainPopup", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty PlayerProperty = DependencyProperty.RegisterAttached(
            "Player", typeof(NicknameRoom), typeof(PopupHelper));

        /// <summary>
        /// Takes a Window rather than any DependencyObject, so these helpers only mark windows.
        /// </summary>
        public static void SetIsMainPopup(Window window, bool value) => window.SetValue(IsMainPopupProperty, value);

        public static void SetPlayer(Window window, NicknameRoom player) => window.SetValue(PlayerProperty, player);
    }
}
