using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// The place an element takes in a layout.
    /// </summary>
    public class ElementSlot
    {
        public FrameworkElement Element;

        public Rect Bounds;

        public override string ToString()
        {
            return $"{Element?.Name} {Bounds}";
        }
    }
}
