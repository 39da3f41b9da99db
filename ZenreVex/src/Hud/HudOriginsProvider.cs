namespace ZenreVex.Hud
{
    public class HudOriginsProvider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Point GetOrigin(int seatNmb, int tableSize)
        {
            // Seat zero does not use the ellipse and gets a fixed normalised position.
            if (seatNmb == 0)
                return new System.Windows.Point(0.607940446650124, 0.051457975986277875);

            System.Windows.Point result = new System.Windows.Point(0, 0);
            double flex = 1;
            double biggestRadius = 0.68;
            // Seats lie on an ellipse with horizontal semi-axis flex (1) and vertical semi-axis
            // biggestRadius (0.68), so d is its eccentricity, about 0.733.
            double d = System.Math.Sqrt(
                1 - System.Math.Pow(biggestRadius / flex, 2));
            // Seat 1 starts at 90 degrees, the top, and higher seats move clockwise.
            double alpha = 90 - GetDegrees(seatNmb, tableSize);
            double cos = System.Math.Cos(6.28 * alpha / 360);
            double sin = System.Math.Sin(6.28 * alpha / 360);
            // Polar form of the ellipse about its centre: the radius is 0.68 at cos 0 and 1 at cos
            // ±1.
            double radius = biggestRadius / System.Math.Sqrt(1 - System.Math.Pow(d, 2) * System.Math.Pow(cos, 2));
            result.X = ((radius * cos + flex) / 2) * 0.9;
            // Y is flipped and scaled, so seat 1 lands at X 0.45, Y 0.
            result.Y = (1 - ((radius * sin + biggestRadius) / 2) * flex / biggestRadius) * 0.8;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static double GetDegrees(int seatNumber, int tableSize)
        {
            // With integer division, a 7-seat table steps by 51 degrees, and a tableSize of 0
            // throws DivideByZeroException.
            return 360 / tableSize * (seatNumber - 1);
        }
    }
}
