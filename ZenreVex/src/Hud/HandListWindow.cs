using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenreVex.DataView;
using ZenreVex.Replayer;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The notable last hands of a table, from the HUD's menu: a double click opens a hand in the
    /// replayer.
    /// </summary>
    public class HandListWindow : Window
    {
        public HandListWindow(List<HandViewProps> hands)
        {
            Title = Properties.Hud.LastHands;
            Width = 420;
            SizeToContent = SizeToContent.Height;
            var list = new ListBox
            {
                ItemsSource = hands,
                DisplayMemberPath = "Hand.GameNumber",
            };
            list.MouseDoubleClick += (s, e) =>
            {
                if (list.SelectedItem is HandViewProps hand)
                    ReplayerService.ShowReplayer(ReplayerViewProps.Create(hand).Build());
            };
            list.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape)
                    Close();
            };
            Content = list;
        }
    }
}
