/*
 * Creates the expression stat cell's properties view from its markup.
 */
namespace ZenreVex.PopupHudEditor
{
    public partial class ExpressionStatCellPropertiesView
    {
        public ExpressionStatCellPropertiesView()
        {
            InitializeComponent();
        }
    }
}
