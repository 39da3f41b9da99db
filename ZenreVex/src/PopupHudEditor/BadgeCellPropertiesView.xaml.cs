using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for BadgeCellPropertiesView.xaml
    /// </summary>
    public partial class BadgeCellPropertiesView : UserControl
    {
    }
}
