using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for ExpressionStatCellPropertiesView.xaml
    /// </summary>
    public partial class ExpressionStatCellPropertiesView : UserControl
    {
    }
}
