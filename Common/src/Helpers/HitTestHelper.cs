using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Common.Helpers
{
    public static class HitTestHelper
    {
        /// <summary>
        /// The element of the program's windows that the mouse is over; for a content element (a
        /// Run of a text) the element that holds it. Null when the mouse is over no window of the
        /// program.
        /// </summary>
        public static UIElement? GetElementUnderMouse()
        {
            DependencyObject? element = Mouse.DirectlyOver as DependencyObject;
            while (element != null && element is not UIElement)
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return (UIElement?)element;
        }
    }
}
