using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for MassCloneDialogView.xaml
    /// </summary>
    public partial class MassCloneDialogView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; all state lives in MassCloneDialogViewModel.
        /// </summary>
        public MassCloneDialogView()
        {
            InitializeComponent();
        }
    }
}
