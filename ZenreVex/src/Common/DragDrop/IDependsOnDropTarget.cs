using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// A drag payload that adapts to the element it is dragged over, before the element is asked
    /// whether it takes the drop.
    /// </summary>
    public interface IDependsOnDropTarget
    {
        void OnDragOver(FrameworkElement dropTarget);
    }
}
