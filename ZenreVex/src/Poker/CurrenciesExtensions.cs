using System;
using ZenreVex.DataView;

namespace ZenreVex.Poker
{
    public static class CurrenciesExtensions
    {
        /// <summary>
        /// Sign written with an amount: "$", "€", "£"; "pts" for points, written after the amount;
        /// empty for tournament chips.
        /// </summary>
        public static string ToAbbreviation(this Currencies currency)
        {
            switch (currency)
            {
                case Currencies.USD:
                    return "$";
                case Currencies.EUR:
                    return "€";
                case Currencies.GBP:
                    return "£";
                case Currencies.Points:
                    return "pts";
                case Currencies.TOURNAMENT:
                    return "";
            }

            throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
        }

        /// <summary>
        /// Units to show amounts of this currency in: the same currency, or chips for tournament
        /// chips. Points are no unit of amounts and throw.
        /// </summary>
        public static AmountUnits ToAmountUnits(this Currencies currency)
        {
            switch (currency)
            {
                case Currencies.USD:
                    return AmountUnits.USD;
                case Currencies.EUR:
                    return AmountUnits.EUR;
                case Currencies.GBP:
                    return AmountUnits.GBP;
                case Currencies.TOURNAMENT:
                    return AmountUnits.Chip;
            }

            throw new ArgumentOutOfRangeException(nameof(currency), currency, "No amount units for this currency");
        }
    }
}
