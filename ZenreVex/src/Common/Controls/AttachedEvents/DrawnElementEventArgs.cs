using System.Windows;

namespace ZenreVex.Common.Controls.AttachedEvents
{
    /// <summary>
    /// The drawn part of an element that the mouse came over.
    /// </summary>
    public class DrawnElementEventArgs : RoutedEventArgs
    {
        public object DrawnElement { get; }

        public DrawnElementEventArgs(RoutedEvent routedEvent, object source, object drawnElement) : base(routedEvent, source)
        {
            DrawnElement = drawnElement;
        }
    }
}
