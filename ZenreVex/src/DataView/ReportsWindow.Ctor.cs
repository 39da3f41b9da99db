namespace ZenreVex.DataView
{
    public partial class ReportsWindow
    {
        /// <summary>
        /// The window of one player's reports; its view model builds them.
        /// </summary>
        public ReportsWindow(ReportsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
