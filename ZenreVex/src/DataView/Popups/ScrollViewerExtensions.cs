using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.DataView
{
    public static class ScrollViewerExtensions
    {
        /// <summary>
        /// The element inside a vertical scroll viewer on the popups' dark background.
        /// </summary>
        public static ScrollViewer PackedIntoDarkScrollViewer(this FrameworkElement element)
        {
            return new ScrollViewer
            {
                Content = element,
                Background = "#FF2D2D30".ToBrush(),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
            };
        }
    }
}
