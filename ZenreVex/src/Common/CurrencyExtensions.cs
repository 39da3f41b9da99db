using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// Amounts between currencies at the rates of ConfigCurrencies (euro and pound against the
    /// dollar). Points and tournament chips are no money and keep their amount.
    /// </summary>
    public static class CurrencyExtensions
    {
        public static double ConvertCurrencies(this double amount, Currencies from, Currencies to)
        {
            if (from == to)
                return amount;

            return amount * GetUsdRatio(from) / GetUsdRatio(to);
        }

        public static double InMainCurrency(this int amount, Currencies currency)
        {
            return ((double)amount).ConvertCurrencies(currency, ConfigCurrencies.I.MainCurrency);
        }

        /// <summary>
        /// Dollars for one unit of the currency.
        /// </summary>
        private static double GetUsdRatio(Currencies currency)
        {
            switch (currency)
            {
                case Currencies.EUR:
                    return ConfigCurrencies.I.EuroToUsdRatio;
                case Currencies.GBP:
                    return ConfigCurrencies.I.PountToUsdRatio;
                default:
                    return 1;
            }
        }
    }
}
