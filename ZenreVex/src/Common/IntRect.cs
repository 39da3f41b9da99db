/*
 * Mutable integer rectangle held as a value type, so each assignment makes an independent copy.
 */
namespace ZenreVex.Common
{
    public struct IntRect
    {
        #region Properties

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Right and Bottom are exclusive edges: X 10 with Width 5 gives Right 15.
        /// </summary>
        public int Right => X + Width;
        public int Bottom => Y + Height;

        #endregion

        #region Constructor

        public IntRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        #endregion
    }
}
