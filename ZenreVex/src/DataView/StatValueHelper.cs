/*
 * Turns a count of cases over opportunities into a percentage with display text, and pads
 * one-character stat text with a leading zero per HUD or popup settings.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Config;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    public class StatValueHelper
    {
        /// <summary>
        /// Add preceding zero if needed. For example: convert from 5 to 05.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddPrecedingZeroIfNeeded(string statValue, StatisticsViewContext context)
        {
            // Only one-character text is padded, so "5" becomes "05" while "12" passes unchanged;
            // the HUD setting applies when IsHud, otherwise the popup one.
            if (statValue.Length == 1)
            {
                if (context.IsHud)
                {
                    if (ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats)
                        return "0" + statValue;
                }
                else if (ConfigPopupDataView.I.AddLeadingZeroToSingleDigitStats)
                    return "0" + statValue;
            }

            return statValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatValue GetStatValue(int cases, int opps)
        {
            StatValue statValue = new StatValue();
            statValue.Cases = cases;
            statValue.Opps = opps;

            // With zero opportunities there is no percentage, so Value is not assigned and only
            // the placeholder text is set.
            if (opps == 0)
                statValue.ValueString = "--";
            else
            {
                // The double cast avoids integer division; 3 cases of 8 opps gives 37.5 rather
                // than 0.
                statValue.Value = (double)cases / opps * 100;

                if (ConfigDataViewGeneral.I.Display99InsteadOf100 && statValue.Value.Value.IsAlmostEqual(100.0))
                    statValue.ValueString = "99";
                else if (statValue.Value <= ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal)
                    statValue.ValueString = Math.Round((double)statValue.Value, 1).ToString(CultureInfo.InvariantCulture);
                else
                    statValue.ValueString = Math.Round((double)statValue.Value).ToString(CultureInfo.InvariantCulture);
            }

            return statValue;
        }
    }
}
