// Test-only stand-in for WPF's Point, Size and Rect (WindowsBase), which entities hold.
namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// Infinite position with negative infinite size marks the empty rectangle, and each read
        /// builds a new value. Its Right is +∞ plus −∞, which is NaN.
        /// </summary>
        public static Rect Empty => new Rect { X = double.PositiveInfinity, Y = double.PositiveInfinity, Width = double.NegativeInfinity, Height = double.NegativeInfinity };

        /// <summary>
        /// Only the width is tested. Empty's −∞ width counts as empty, while default(Rect) and a
        /// zero-width rectangle do not.
        /// </summary>
        public bool IsEmpty => Width < 0;

        public double Left => X;

        public double Top => Y;

        /// <summary>
        /// Right and Bottom are computed on every read, so changing Width moves Right. For X 2 and
        /// Width 3, Right is 5.
        /// </summary>
        public double Right => X + Width;

        public double Bottom => Y + Height;
    }
}
