using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigRoomOptionsView : UserControl
    {
        public ConfigRoomOptionsView()
        {
            InitializeComponent();
        }
    }
}
