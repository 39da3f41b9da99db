using System;

namespace ZenreVex.Common.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The number to whole units, as a result line shows it.
        /// </summary>
        public static double Rounded(this double value)
        {
            return Math.Round(value);
        }
    }
}
