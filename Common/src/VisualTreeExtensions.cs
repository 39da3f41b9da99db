using System;
using System.Windows;
using System.Windows.Media;

namespace Common
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual (or, outside the visual tree, logical) ancestor that matches; null
        /// when none does.
        /// </summary>
        public static DependencyObject FindParent(this DependencyObject element, Func<DependencyObject, bool> match)
        {
            DependencyObject parent = GetParent(element);
            while (parent != null && !match(parent))
                parent = GetParent(parent);

            return parent;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);

            return LogicalTreeHelper.GetParent(element);
        }
    }
}
