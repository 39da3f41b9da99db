namespace ZenreVex.PopupHudEditor
{
    public partial class DisplayOptionsView
    {
        /// <summary>
        /// Shows the display conditions it is given as DataContext.
        /// </summary>
        public DisplayOptionsView()
        {
            InitializeComponent();
            Content = new DisplayOptionsEditor();
        }
    }
}
