/*
 * Converts Streets to and from short codes ("PF", "F", "T", "R") and long names, steps forward or
 * back between streets, and maps a street to a HandStage or a 0-based index. The unmatched cases
 * differ by method. ToStreet and ToShortAbbr throw, ToLongAbbr returns null, and NextStreet and
 * PreviousStreet return null only at the River or Preflop end while throwing for any other
 * unlisted value.
 */
using System;

namespace ZenreVex.Poker
{
    public static class StreetsExtensions
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "pf" or "Flop" throws ArgumentException.
        /// </summary>
        public static Streets ToStreet(this string streetStr)
        {
            if (streetStr == "PF")
            {
                return Streets.Preflop;
            }
            else if (streetStr == "F")
            {
                return Streets.Flop;
            }
            else if (streetStr == "T")
            {
                return Streets.Turn;
            }
            else if (streetStr == "R")
            {
                return Streets.River;
            }

            throw new ArgumentException(String.Format("Can't convert \"{0}\" to Street", streetStr));
        }

        public static string ToShortAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "PF";
                case Streets.Flop:
                    return "F";
                case Streets.Turn:
                    return "T";
                case Streets.River:
                    return "R";
            }

            throw new NotImplementedException();
        }

        public static string ToLongAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return "Preflop";
                case Streets.Flop:
                    return "Flop";
                case Streets.Turn:
                    return "Turn";
                case Streets.River:
                    return "River";
            }

            return null;
        }

        /// <summary>
        /// Null past the River lets callers loop over streets until the value runs out; any
        /// unlisted value throws NotImplementedException.
        /// </summary>
        public static Streets? NextStreet(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return Streets.Flop;
                case Streets.Flop:
                    return Streets.Turn;
                case Streets.Turn:
                    return Streets.River;
                case Streets.River:
                    return null;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Null before Preflop marks the start; an unlisted value throws InvalidOperationException,
        /// unlike NextStreet.
        /// </summary>
        public static Streets? PreviousStreet(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return null;
                case Streets.Flop:
                    return Streets.Preflop;
                case Streets.Turn:
                    return Streets.Flop;
                case Streets.River:
                    return Streets.Turn;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Every street other than Preflop counts as Postflop.
        /// </summary>
        public static HandStage ToHandStage(this Streets street)
        {
            return street == Streets.Preflop ? HandStage.Preflop : HandStage.Postflop;
        }

        public static int GetStreetIndex(this Streets street)
        {
            // Preflop is always 0, and every other street is its underlying enum value minus 2; a
            // street valued 3, for example, gives index 1.
            return street == Streets.Preflop ? 0 : (int) street - 2;
        }
    }
}
