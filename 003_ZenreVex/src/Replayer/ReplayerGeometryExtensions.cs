using System.Windows;

namespace ZenreVex.Replayer
{
    public static class ReplayerGeometryExtensions
    {
        /// <summary>A point given in parts of a size, in units of that size: (0.5, 0.25) of 800x600 is (400, 150).</summary>
        public static Point Scale(this Point relative, double width, double height)
        {
            return new Point(relative.X * width, relative.Y * height);
        }
    }
}
