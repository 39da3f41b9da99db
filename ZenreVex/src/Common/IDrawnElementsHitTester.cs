using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// An element that draws its parts itself (cells of a diagram) and tells which part lies under
    /// a point.
    /// </summary>
    public interface IDrawnElementsHitTester
    {
        /// <summary>
        /// The drawn part under the point, in the element's coordinates; null where there is none.
        /// </summary>
        object GetHitedDrawnElement(Point point);
    }
}
