/*
 * Code-behind of the badges settings view, which only loads its markup.
 */
using System.Windows.Controls;

namespace ZenreVex.Config
{
    public partial class ConfigBadgesView : UserControl
    {
        public ConfigBadgesView()
        {
            InitializeComponent();
        }
    }
}
