/*
 * Builds a DeltaSize from X, Y, Width and Height in one call.
 */
namespace ZenreVex.Common
{
    public partial class DeltaSize
    {
        public DeltaSize(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
