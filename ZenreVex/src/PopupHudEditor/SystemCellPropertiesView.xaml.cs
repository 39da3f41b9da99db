using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for SystemCellPropertiesView.xaml
    /// </summary>
    public partial class SystemCellPropertiesView : UserControl
    {
    }
}
