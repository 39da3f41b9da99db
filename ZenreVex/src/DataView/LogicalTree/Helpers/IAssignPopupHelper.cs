using System.Windows;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// Gives a cell's view the popup it opens (on hover or on click).
    /// </summary>
    public interface IAssignPopupHelper
    {
        void AssignPopup(FrameworkElement element);
    }
}
