using System.Windows;

namespace ZenreVex.Replayer
{
    /// <summary>The raw hand history of a hand.</summary>
    public partial class HandHistoryWindow : Window
    {
        public HandHistoryWindow()
        {
            InitializeComponent();
            Title = Properties.Hud.HandHistory;
            CopyButton.Content = Properties.Hud.Copy;
        }
    }
}
