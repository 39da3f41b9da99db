/*
 * Builds the view's XAML-defined content when the view is constructed.
 */
namespace ZenreVex.PopupHudEditor
{
    public partial class SystemCellPropertiesView
    {
        public SystemCellPropertiesView()
        {
            InitializeComponent();
        }
    }
}
