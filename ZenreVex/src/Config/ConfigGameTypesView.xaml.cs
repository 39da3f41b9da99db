/*
 * Code-behind of the game types settings view, which only loads its markup.
 */
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigGameTypesView : UserControl
    {
        public ConfigGameTypesView()
        {
            InitializeComponent();
        }
    }
}
