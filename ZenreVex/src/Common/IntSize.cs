/*
 * Integer width and height pair, held as a mutable reference type.
 */
namespace ZenreVex.Common
{
    public class IntSize
    {
        #region Properties

        public int Width;
        public int Height;

        #endregion
    }
}
