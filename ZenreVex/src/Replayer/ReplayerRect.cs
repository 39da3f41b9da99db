using System.Windows;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// A place on the replayer's table: a rectangle and its centre, where the seat's chips and
    /// cards fly from and to.
    /// </summary>
    public struct ReplayerRect
    {
        public ReplayerRect(Rect rect)
        {
            Rect = rect;
        }

        public Rect Rect { get; }
        public double Left => Rect.Left;
        public double Top => Rect.Top;
        public double Width => Rect.Width;
        public double Height => Rect.Height;
        public Point Center => new Point(Rect.Left + Rect.Width / 2, Rect.Top + Rect.Height / 2);
    }
}
