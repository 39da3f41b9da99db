using System.Windows;

namespace ZenreVex.DataView
{
    public static class PointExtensions
    {
        /// <summary>
        /// A point given in fractions of a size, in that size's units.
        /// </summary>
        public static Point Scale(this Point point, double width, double height)
        {
            return new Point(point.X * width, point.Y * height);
        }
    }
}
