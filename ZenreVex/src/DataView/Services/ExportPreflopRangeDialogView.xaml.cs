/*
 * Code-behind whose constructor only loads the export preflop range dialog's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView.Services
{
    public partial class ExportPreflopRangeDialogView : UserControl
    {
        public ExportPreflopRangeDialogView()
        {
            InitializeComponent();
        }
    }
}
