using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для HandViewAutoReplayButton.xaml
    /// </summary>
    public partial class HandViewAutoReplayButton : UserControl
    {
    }
}
