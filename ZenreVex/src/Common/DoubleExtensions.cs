/*
 * Rounds and formats doubles for display in the invariant culture, so output uses a period decimal
 * point and comma grouping whatever the machine culture.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.Common
{
    public static class DoubleExtensions
    {
        public static double RoundDeviation(this double value)
        {
            // Rounding to 8 places removes floating-point noise, e.g. 0.1 + 0.2 becomes 0.3.
            return Math.Round(value, 8);
        }

        /// <summary>
        /// A null round prints full precision; the default of 2 turns 3.14159 into "3.14".
        /// </summary>
        public static string ToStringOrInfinityChar(this double value, int? round = 2)
        {
            if (Double.IsPositiveInfinity(value))
            {
                return "∞";
            }

            if (Double.IsNegativeInfinity(value))
            {
                return "-∞";
            }

            if (round == null)
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }

            return Math.Round(value, (int)round).ToString(CultureInfo.InvariantCulture);
        }

        public static string ToStringWithComma(this double value)
        {
            string op = value.ToString("N2", CultureInfo.InvariantCulture);

            // Whole millions get a short suffix: 3000000 formats as "3.00", trimmed to "3M";
            // 2500000 fails the modulo test and falls through as "2,500,000".
            if (value >= 1e6 && (int)value % 1000000 == 0)
            {
                int str = (int)value / 1000000;
                op = str.ToString("N2", CultureInfo.InvariantCulture);
                if (op.EndsWith(".00"))
                {
                    op = op.Substring(0, op.Length - 3);
                }
                else if (op.EndsWith(",00"))
                {
                    op = op.Substring(0, op.Length - 3);
                }

                return op + "M";
            }
            else
            {
                op = op.RemoveSpaces();
                // A trailing ".00" is dropped, so 1500 gives "1,500" while 1234.5 stays
                // "1,234.50".
                if (op.EndsWith(".00"))
                {
                    return op.Substring(0, op.Length - 3);
                }
                else if (op.EndsWith(",00"))
                {
                    return op.Substring(0, op.Length - 3);
                }
            }

            return op;
        }

        public static string ToInvariantString(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
