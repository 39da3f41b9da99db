using System.Globalization;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Texts of the win graph and the reports' amounts.
    /// </summary>
    public static class WinGraphHelper
    {
        /// <summary>
        /// An amount with its unit after it, e.g. "12.5$" or "-3bb".
        /// </summary>
        public static string GetTitle(double amount, string unitAbbreviation)
        {
            return amount.ToString(CultureInfo.InvariantCulture) + unitAbbreviation;
        }
    }
}
