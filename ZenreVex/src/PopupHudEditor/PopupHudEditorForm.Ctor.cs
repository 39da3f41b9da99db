/*
 * Creates the popup HUD editor form from its markup.
 */
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class PopupHudEditorForm : UserControl
    {
        public PopupHudEditorForm()
        {
            InitializeComponent();
        }
    }
}
