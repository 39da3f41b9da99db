/*
 * Its constructor only loads the view's markup through InitializeComponent.
 */
namespace ZenreVex.FilterEditor
{
    public partial class AvailableFilterGroupsView
    {
        public AvailableFilterGroupsView()
        {
            InitializeComponent();
        }
    }
}
