/*
 * Accumulates the running totals for a win graph as a value type. Each hand's data is folded in
 * through the hand operator: winnings in main currency and in big blinds are split into showdown
 * and non-showdown parts, plus an all-in EV line. Two vectors combine field by field with +. With
 * -, the amounts are subtracted but the hand count is scaled by the share of Period that remains.
 * The unit methods choose between the chip, big-blind and currency-converted values, and
 * MaxAmount/MinAmount return the extreme among the series that WinGraphOptions marks as shown.
 */
using Common;
using ZenreVex.Common;
using System;
using System.Runtime.CompilerServices;
using ZenreVex.DataView;

namespace ZenreVex.DataModel
{
    public struct WinGraphVector : IEquatable<WinGraphVector>
    {
        /// <summary>
        /// Time span covered by the vector; the - operator uses it both to reject negative results
        /// and to scale HandsCount.
        /// </summary>
        public TimeSpan Period;
        public int HandsCount;
        /// <summary>
        /// Held in main currency, since each hand's AmountWon passes through InMainCurrency before
        /// being added.
        /// </summary>
        public double AmountWon;
        public double AmountWonAtSD;
        public double AmountWonWithoutSD;
        /// <summary>
        /// Actual winnings plus each hand's all-in EV difference, so it differs from AmountWon only
        /// by the summed differences.
        /// </summary>
        public double AllinEV;
        /// <summary>
        /// These InBB fields sum per-hand ratios of raw amount to that hand's big blind, so hands
        /// at different stakes add as blind counts.
        /// </summary>
        public double AmountWonInBB;
        public double AmountWonAtSDInBB;
        public double AmountWonWithoutSDInBB;
        public double AllinEVInBB;
        public TimeSpan TimePlayed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Shows only the hand count and the main-currency total, not the split or EV fields.
            return $"{HandsCount}; {AmountWon};";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator +(WinGraphVector vector, ReportHandData data)
        {
            // The currency value is converted, but the big-blind value divides the unconverted
            // amount by the blind; for example 300 won at a 100 blind adds 3 BB.
            double amountWon = data.AmountWon.InMainCurrency(data.Currency);
            double amountWonInBB = (double)data.AmountWon / data.BBAmount;
            
            // The showdown fields are copied unchanged here and exactly one pair is raised below.
            // Period and TimePlayed are not set in this initializer.
            WinGraphVector newVec = new WinGraphVector
            {
                HandsCount = vector.HandsCount + 1,
                AmountWon = vector.AmountWon + amountWon,
                AmountWonAtSD = vector.AmountWonAtSD,
                AmountWonWithoutSD = vector.AmountWonWithoutSD,
                AmountWonInBB = vector.AmountWonInBB + amountWonInBB,
                AmountWonAtSDInBB = vector.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector.AmountWonWithoutSDInBB,
                AllinEV = vector.AllinEV + amountWon + data.AllInEvDiff.InMainCurrency(data.Currency),
                AllinEVInBB = vector.AllinEVInBB + amountWonInBB + (double)data.AllInEvDiff / data.BBAmount,
            };
            // Each hand goes to exactly one side. So for vectors built only by this operator from
            // a default value, AtSD plus WithoutSD equals AmountWon up to floating rounding.
            if (data.WentToSd)
            {
                newVec.AmountWonAtSD += amountWon;
                newVec.AmountWonAtSDInBB += amountWonInBB;
            }
            else
            {                
                newVec.AmountWonWithoutSD += amountWon;
                newVec.AmountWonWithoutSDInBB += amountWonInBB;
            }
            return newVec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator +(WinGraphVector vector1, WinGraphVector vector2)
        {
            WinGraphVector newVec;
            // Plain field-wise sum with no checks; TimePlayed is added after the initializer with
            // the same effect.
            newVec = new WinGraphVector
            {
                Period = vector1.Period + vector2.Period,
                HandsCount = vector1.HandsCount + vector2.HandsCount,
                AmountWon = vector1.AmountWon + vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD + vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD + vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV + vector2.AllinEV,
                AmountWonInBB = vector1.AmountWonInBB + vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB + vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB + vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB + vector2.AllinEVInBB
            };
            newVec.TimePlayed = vector1.TimePlayed + vector2.TimePlayed;
            return newVec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator -(WinGraphVector vector1, WinGraphVector vector2)
        {
            WinGraphVector newVec;
            // Equal periods pass and give a zero Period; only a strictly larger vector2 period
            // throws.
            if (vector1.Period < vector2.Period)
            {
                throw new InvalidOperationException(
                    $"{nameof(WinGraphVector)} can't has negative {nameof(Period)}");
            }

            // HandsCount is not subtracted. Instead, vector1's count is multiplied by the fraction
            // of its period that remains and then rounded. For example, 200 hands over 10h minus
            // 4h gives 200 × 0.6 = 120. Math.Round rounds midpoints to even, so 5 × 0.5 = 2.5
            // gives 2. A count of 1 stays 1.
            newVec = new WinGraphVector
            {
                Period = vector1.Period - vector2.Period,
                HandsCount = vector1.HandsCount != 1 ? (int)Math.Round(vector1.HandsCount * (vector1.Period - vector2.Period).Divide(vector1.Period)) : 1,
                AmountWon = vector1.AmountWon - vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD - vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD - vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV - vector2.AllinEV,
                AmountWonInBB = vector1.AmountWonInBB - vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB - vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB - vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB - vector2.AllinEVInBB
            };
            // Unlike Period, TimePlayed has no sign check, so the result can be negative.
            newVec.TimePlayed = vector1.TimePlayed - vector2.TimePlayed;            
            
            return newVec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(WinGraphVector other)
        {
            // Counts and time spans must match exactly, while the doubles use IsAlmostEqual so
            // accumulated rounding does not break equality.
            return HandsCount == other.HandsCount &&
                   Period.Equals(other.Period) &&
                   AmountWon.IsAlmostEqual(other.AmountWon) &&
                   AmountWonAtSD.IsAlmostEqual(other.AmountWonAtSD) &&
                   AmountWonWithoutSD.IsAlmostEqual(other.AmountWonWithoutSD) &&
                   AllinEV.IsAlmostEqual(other.AllinEV) &&
                   AmountWonInBB.IsAlmostEqual(other.AmountWonInBB) &&
                   AmountWonAtSDInBB.IsAlmostEqual(other.AmountWonAtSDInBB) &&
                   AmountWonWithoutSDInBB.IsAlmostEqual(other.AmountWonWithoutSDInBB) &&
                   AllinEVInBB.IsAlmostEqual(other.AllinEVInBB) &&
                   TimePlayed.Equals(other.TimePlayed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double AmountWonInUnits(AmountUnits units)
        {
            // Chip returns the stored main-currency total unchanged. BigBlind returns the blind
            // total. Any other unit converts from the configured main currency to that unit's
            // currency and then divides by 100.
            if (units == AmountUnits.Chip)
            {
                return AmountWon;
            }
            if (units == AmountUnits.BigBlind)
            {
                return this.AmountWonInBB;
            }
            return this.AmountWon.ConvertCurrencies(Config.ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double AllInEvInUnits(AmountUnits units)
        {
            // Same dispatch as AmountWonInUnits, applied to the all-in EV line.
            if (units == AmountUnits.Chip)
            {
                return AllinEV;
            }
            if (units == AmountUnits.BigBlind)
            {
                return this.AllinEVInBB;
            }
            return this.AllinEV.ConvertCurrencies(Config.ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToUnits(double value, AmountUnits units)
        {
            // Has no BigBlind branch and no division by 100. Every non-chip unit goes straight
            // through ToCurrencyOrCatch and the conversion.
            if (units == AmountUnits.Chip)
            {
                return value;
            }
            return value.ConvertCurrencies(Config.ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double MaxAmount(WinGraphOptions options)
        {
            // A hidden series is replaced by double.MinValue so it can never win Max. If all four
            // are hidden, the blind and chip branches return double.MinValue.
            if (options.AmountUnits == AmountUnits.BigBlind)
            {
                return new[]
                {
                    options.IsNetWonShown ? AmountWonInBB : double.MinValue,
                    options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MinValue,
                    options.IsAllinEvShown ? AllinEVInBB : double.MinValue
                }.Max();
            }
            if (options.AmountUnits == AmountUnits.Chip)
            {
                return new[]
                {
                    options.IsNetWonShown ? AmountWon : double.MinValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue,
                    options.IsAllinEvShown ? AllinEV : double.MinValue
                }.Max();
            }

            // For currency units, the maximum is taken over the main-currency values and the
            // result is converted once, with no division by 100.
            return new[]
            {
                options.IsNetWonShown ? AmountWon : double.MinValue,
                options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue,
                options.IsAllinEvShown ? AllinEV : double.MinValue
            }.Max()
                    .ConvertCurrencies(Config.ConfigCurrencies.I.MainCurrency, options.AmountUnits.ToCurrencyOrCatch());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double MinAmount(WinGraphOptions options)
        {
            // Mirror of MaxAmount: a hidden series becomes double.MaxValue so Min ignores it. With
            // nothing shown, the blind and chip branches return double.MaxValue.
            if (options.AmountUnits == AmountUnits.BigBlind)
            {
                return new[]
                {
                    options.IsNetWonShown ? AmountWonInBB : double.MaxValue,
                    options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MaxValue,
                    options.IsAllinEvShown ? AllinEVInBB : double.MaxValue
                }.Min();
            }
            if (options.AmountUnits == AmountUnits.Chip)
            {
                return new[]
                {
                    options.IsNetWonShown ? AmountWon : double.MaxValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue,
                    options.IsAllinEvShown ? AllinEV : double.MaxValue
                }.Min();
            }

            // Takes the minimum in main currency and converts only that single value to the
            // selected currency.
            return new[]
            {
                options.IsNetWonShown ? AmountWon : double.MaxValue,
                options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                        options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue,
                        options.IsAllinEvShown ? AllinEV : double.MaxValue
                    }.Min()
                    .ConvertCurrencies(Config.ConfigCurrencies.I.MainCurrency, options.AmountUnits.ToCurrencyOrCatch());
        }
    }
}
