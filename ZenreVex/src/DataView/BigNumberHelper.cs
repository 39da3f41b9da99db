using System.Globalization;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Short texts of large numbers for narrow cells.
    /// </summary>
    public static class BigNumberHelper
    {
        /// <summary>
        /// Thousands as "k" and millions as "M" with one decimal at most, e.g. 1500 gives "1.5k",
        /// 2000000 gives "2M"; numbers below 1000 are written whole.
        /// </summary>
        public static string GetFormatted(int number)
        {
            var abs = System.Math.Abs((long)number);
            if (abs >= 1000000)
                return System.Math.Round(number / 1000000.0, 1).ToString(CultureInfo.InvariantCulture) + "M";
            if (abs >= 1000)
                return System.Math.Round(number / 1000.0, 1).ToString(CultureInfo.InvariantCulture) + "k";
            return number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
