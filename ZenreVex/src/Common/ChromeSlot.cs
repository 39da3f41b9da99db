using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// The place of one child of a ChromePanel during a drag: where the child was laid out
    /// (InitialBounds, InitialIndex) and where the drag has moved it to (Bounds, CurrentIndex).
    /// </summary>
    public class ChromeSlot
    {
        public FrameworkElement Item { get; set; }

        public int InitialIndex { get; set; }

        public int CurrentIndex { get; set; }

        public Rect InitialBounds { get; set; }

        public Rect Bounds { get; set; }

        /// <summary>
        /// The slot of the child being dragged.
        /// </summary>
        public bool IsDragInitiatorSlot { get; set; }

        public Point BoundsCenter => new Point(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2);

        /// <summary>
        /// The margin that shows the child at Bounds while it is still laid out at InitialBounds:
        /// equal and opposite shifts, so its arranged size stays the same.
        /// </summary>
        public Thickness GetMarginFromInitialBounds()
        {
            double dx = Bounds.X - InitialBounds.X;
            double dy = Bounds.Y - InitialBounds.Y;
            return new Thickness(dx, dy, -dx, -dy);
        }
    }
}
