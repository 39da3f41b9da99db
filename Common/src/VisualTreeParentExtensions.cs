using System.Windows;

namespace Common
{
    public static class VisualTreeParentExtensions
    {
        /// <summary>
        /// The nearest ancestor of the element that is a T, or null.
        /// </summary>
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            return (T)element.FindParent(x => x is T);
        }
    }
}
