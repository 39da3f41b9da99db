using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// A text box without the context menu of its own, so the right click reaches the menu of the
    /// element it is in (a table cell's menu).
    /// </summary>
    public class TextBoxNoMenu : TextBox
    {
        public TextBoxNoMenu()
        {
            ContextMenu = null;
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            e.Handled = false;
        }
    }
}
