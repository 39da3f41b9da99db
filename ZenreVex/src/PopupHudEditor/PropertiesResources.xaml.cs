/*
 * Resource dictionary loaded from its XAML; the editor window merges one into the properties
 * panel, which shows SelectedItem.
 */
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public partial class PropertiesResources : ResourceDictionary
    {
        public PropertiesResources()
        {
            InitializeComponent();
        }
    }
}
