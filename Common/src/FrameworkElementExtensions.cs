using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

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

        /// <summary>
        /// Sets the maximum height and returns the element.
        /// </summary>
        public static T WithMaxHeight<T>(this T element, double maxHeight) where T : FrameworkElement
        {
            element.MaxHeight = maxHeight;
            return element;
        }

        /// <summary>
        /// Sets the same padding on all sides and returns the border.
        /// </summary>
        public static Border WithPadding(this Border border, double padding)
        {
            border.Padding = new Thickness(padding);
            return border;
        }

        /// <summary>
        /// Centres the element horizontally in its parent and returns it.
        /// </summary>
        public static T AlignToCenter<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Center;
            return element;
        }

        /// <summary>
        /// Puts the element in the top left corner of its parent, at its own size, and returns it.
        /// </summary>
        public static T AlignLeftTop<T>(this T element) where T : FrameworkElement
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            return element;
        }

        /// <summary>
        /// Wraps the element in a border with the given background and corner radius.
        /// </summary>
        public static Border PackIntoBorder(this FrameworkElement element, Brush background, double cornerRadius)
        {
            return new Border
            {
                Background = background,
                CornerRadius = new CornerRadius(cornerRadius),
                Child = element
            };
        }

        /// <summary>
        /// Collapses the element the given number of milliseconds after it is loaded.
        /// </summary>
        public static T HideAfterLoaded<T>(this T element, int milliseconds) where T : FrameworkElement
        {
            element.Loaded += (s, e) =>
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
                timer.Tick += (ts, te) =>
                {
                    timer.Stop();
                    element.Visibility = Visibility.Collapsed;
                };
                timer.Start();
            };
            return element;
        }

        /// <summary>
        /// Adds the children to the panel in order and returns the panel.
        /// </summary>
        public static T WithChildren<T>(this T panel, params UIElement[] children) where T : Panel
        {
            foreach (UIElement child in children)
                panel.Children.Add(child);
            return panel;
        }

        public static void AddChild(this Panel panel, UIElement child)
        {
            panel.Children.Add(child);
        }

        /// <summary>
        /// Puts the element alone in a wrap panel and returns the panel.
        /// </summary>
        public static FrameworkElement PackedIntoWrapPanel(this FrameworkElement element)
        {
            return new WrapPanel { Children = { element } };
        }
    }
}
