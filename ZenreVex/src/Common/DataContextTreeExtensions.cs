using System.Collections.Generic;
using System.Windows;

namespace Common
{
    public static class DataContextTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor element whose DataContext is a T, or null.
        /// </summary>
        public static FrameworkElement FindParentWithDataContext<T>(this FrameworkElement element)
        {
            return (FrameworkElement)element.FindParent(x => x is FrameworkElement parent && parent.DataContext is T);
        }

        /// <summary>
        /// The ancestor elements whose DataContext is a T, the nearest first.
        /// </summary>
        public static IEnumerable<FrameworkElement> FindParentsWithDataContext<T>(this FrameworkElement element)
        {
            FrameworkElement parent = element.FindParentWithDataContext<T>();
            while (parent != null)
            {
                yield return parent;
                parent = parent.FindParentWithDataContext<T>();
            }
        }
    }
}
