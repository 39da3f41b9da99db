using System.Windows;

namespace Common
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Sets the margin and returns the element, for building views in code.
        /// </summary>
        public static T WithMargin<T>(this T element, double left = 0, double top = 0, double right = 0, double bottom = 0)
            where T : FrameworkElement
        {
            element.Margin = new Thickness(left, top, right, bottom);
            return element;
        }
    }
}
