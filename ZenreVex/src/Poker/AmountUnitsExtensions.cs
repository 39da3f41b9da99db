using System;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class AmountUnitsExtensions
    {
        /// <summary>
        /// "$", "€", "£"; empty for chips and "bb" for big blinds.
        /// </summary>
        public static string ToAbbreviation(this AmountUnits units)
        {
            switch (units)
            {
                case AmountUnits.USD:
                    return "$";
                case AmountUnits.EUR:
                    return "€";
                case AmountUnits.GBP:
                    return "£";
                case AmountUnits.Chip:
                    return "";
                case AmountUnits.BigBlind:
                    return "bb";
            }

            throw new ArgumentOutOfRangeException(nameof(units), units, null);
        }

        /// <summary>
        /// The currency of currency units. Chips and big blinds have none: that is logged and
        /// dollars are returned, so a conversion still gives a number.
        /// </summary>
        public static Currencies ToCurrencyOrCatch(this AmountUnits units)
        {
            try
            {
                return ToCurrency(units);
            }
            catch (InvalidOperationException e)
            {
                LogSessions.Main.LogExceptionUnique("in AmountUnits.ToCurrencyOrCatch", e);
                return Currencies.USD;
            }
        }

        private static Currencies ToCurrency(AmountUnits units)
        {
            switch (units)
            {
                case AmountUnits.USD:
                    return Currencies.USD;
                case AmountUnits.EUR:
                    return Currencies.EUR;
                case AmountUnits.GBP:
                    return Currencies.GBP;
            }

            throw new InvalidOperationException($"{units} is not a currency");
        }
    }
}
