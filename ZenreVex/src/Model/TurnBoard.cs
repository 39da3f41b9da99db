/*
 * Bit flags describing a turn board, and several can be set at once. They cover the four pattern
 * flags, the turn card's rank bucket and whether it is an overcard, the top and second card
 * buckets, and suit and connectedness textures.
 */
using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// Turn texture flags set by BoardToMaskConverter. Ace...Seven name the turn card's rank
    /// buckets (Seven is 7 and lower), as the 2.0 filters called them.
    /// </summary>
    [Flags]
    public enum TurnBoard : long
    {
        xxyz = 1L << 0,
        xxyy = 1L << 1,
        xxxy = 1L << 2,
        xxxx = 1L << 3,

        TurnCardA = 1L << 4,
        TurnCardK = 1L << 5,
        TurnCardQ = 1L << 6,
        TurnCardJ = 1L << 7,
        TurnCardT = 1L << 8,
        TurnCard9 = 1L << 9,
        TurnCard8 = 1L << 10,
        TurnCard72 = 1L << 11,
        TurnIsAnOverCard = 1L << 12,

        HighCardA = 1L << 13,
        HighCardK = 1L << 14,
        HighCardQ = 1L << 15,
        HighCardJ = 1L << 16,
        HighCardT = 1L << 17,
        HighCard9 = 1L << 18,
        HighCard8 = 1L << 19,
        HighCard72 = 1L << 20,

        SecondCardK = 1L << 21,
        SecondCardQ = 1L << 22,
        SecondCardJ = 1L << 23,
        SecondCardT = 1L << 24,
        SecondCard9 = 1L << 25,
        SecondCard8 = 1L << 26,
        SecondCard72 = 1L << 27,

        AllFourCardsOfOneSuit = 1L << 28,
        TurnIsTheThirdCardOfSuit = 1L << 29,
        FourDifferentSuitOnBoard = 1L << 30,

        AllFourCardsInRow = 1L << 31,
        /// <summary>
        /// Each flag is its own bit, from 0 to 33. Bits 32 and 33 need the long base type, because
        /// an int enum holds only 32 bits.
        /// </summary>
        AtLeast2CardsWith1Gap = 1L << 32,
        AllFourCardsInRowWithGap = 1L << 33,

        /// <summary>
        /// These aliases share the TurnCard values, so setting Seven sets exactly the TurnCard72
        /// bit and a test for either one matches the other.
        /// </summary>
        Ace = TurnCardA,
        K = TurnCardK,
        Q = TurnCardQ,
        J = TurnCardJ,
        T = TurnCardT,
        Nine = TurnCard9,
        Eight = TurnCard8,
        Seven = TurnCard72,
    }
}
