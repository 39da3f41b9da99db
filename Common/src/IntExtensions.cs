using System.Globalization;

namespace Common
{
    public static class IntExtensions
    {
        /// <summary>
        /// The number with thousands commas, e.g. 12345 gives "12,345".
        /// </summary>
        public static string ToStringWithComma(this int value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
