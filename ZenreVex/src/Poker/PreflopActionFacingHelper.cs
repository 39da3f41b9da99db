/*
 * Classifies a preflop action stamp, a string of action letters, into a PreflopActionFacing bucket
 * by stripping folds and testing patterns in a fixed order, where each later test relies on
 * earlier ones having taken their cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class PreflopActionFacingHelper
    {
        /// <summary>
        /// Lists every bucket except the catch-all Other.
        /// </summary>
        public static readonly List<PreflopActionFacing> AllPreflopActionFacingExceptOther = EnumHelper.GetValues<PreflopActionFacing>().NotEqual(PreflopActionFacing.Other).ToList();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PreflopActionFacing ActionStampToPreflopActionFacing(string actionStamp)
        {
            //In default hand action stamps heroActions contains 'C' instead of 'X' . That's why I need additional convert in this method.
            if (string.IsNullOrWhiteSpace(actionStamp) || actionStamp.CountOf('F') == actionStamp.Length)
                return PreflopActionFacing.Unopened;

            // Folds do not change what the player faces, so "FRFC" becomes "RC".
            actionStamp = actionStamp.Remove("F");

            // Checked before X becomes C, so an all-X stamp is kept apart from limps.
            if (actionStamp.CountOf('X') == actionStamp.Length)
                return PreflopActionFacing.BlindPostersOutOfQueue;

            if (actionStamp == "C")
                return PreflopActionFacing.OneLimper;

            actionStamp = actionStamp.Replace("X", "C");

            if (actionStamp.CountOf('C') == actionStamp.Length)
                return PreflopActionFacing.TwoOrMoreLimpers;

            if (actionStamp == "R")
                return PreflopActionFacing.OneRaise;

            if (actionStamp == "RC")
                return PreflopActionFacing.RaiseAndOneCall;

            // Runs after the exact "RC" test, so it only takes a raise plus two or more calls,
            // e.g. "RCC".
            if (actionStamp.StartsWith("R") && actionStamp.CountOf('C') == actionStamp.Length - 1)
                return PreflopActionFacing.RaiseAndTwoOrMoreCalls;

            // "RRC" or any three-bet stamp falls through to Other.
            if (actionStamp == "RR")
                return PreflopActionFacing.TwoRaises;

            //other action not supported
            {
                return PreflopActionFacing.Other;
            }
        }
    }
}
