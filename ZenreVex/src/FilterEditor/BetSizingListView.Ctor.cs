/*
 * Its constructor only loads the bet sizing list view's markup through InitializeComponent.
 */
namespace ZenreVex.FilterEditor
{
    public partial class BetSizingListView
    {
        public BetSizingListView()
        {
            InitializeComponent();
        }
    }
}
