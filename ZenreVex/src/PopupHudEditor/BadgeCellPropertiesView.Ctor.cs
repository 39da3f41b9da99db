/*
 * Creates the badge cell's properties view from its markup.
 */
namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellPropertiesView
    {
        public BadgeCellPropertiesView()
        {
            InitializeComponent();
        }
    }
}
