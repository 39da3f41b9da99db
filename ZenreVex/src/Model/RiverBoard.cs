/*
 * Bit flags describing a river board, and several can be set at once. They cover the four pattern
 * flags, the river card's rank bucket and whether it is an overcard, the top and second card
 * buckets, and flush and straight textures.
 */
using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// River texture flags set by BoardToMaskConverter. Ace...Seven name the river card's rank
    /// buckets (Seven is 7 and lower), as the 2.0 filters called them.
    /// </summary>
    [Flags]
    public enum RiverBoard : long
    {
        xxyyz = 1L << 0,
        xxxyz = 1L << 1,
        xxxyy = 1L << 2,
        xxxxy = 1L << 3,

        RiverCardA = 1L << 4,
        RiverCardK = 1L << 5,
        RiverCardQ = 1L << 6,
        RiverCardJ = 1L << 7,
        RiverCardT = 1L << 8,
        RiverCard9 = 1L << 9,
        RiverCard8 = 1L << 10,
        RiverCard72 = 1L << 11,
        RiverIsOvercard = 1L << 12,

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

        FiveFlushCardOnBoard = 1L << 28,
        FourFlushCardsOnBoard = 1L << 29,
        ThirdCardToFlush = 1L << 30,

        StraightOnBoard = 1L << 31,
        /// <summary>
        /// Each flag is its own bit, from 0 to 33. Bits 32 and 33 need the long base type, because
        /// an int enum holds only 32 bits.
        /// </summary>
        FourCardsInARow = 1L << 32,
        FourCardInRowWith1Gap = 1L << 33,

        /// <summary>
        /// These aliases share the RiverCard values, so setting Seven sets exactly the RiverCard72
        /// bit and a test for either one matches the other.
        /// </summary>
        Ace = RiverCardA,
        K = RiverCardK,
        Q = RiverCardQ,
        J = RiverCardJ,
        T = RiverCardT,
        Nine = RiverCard9,
        Eight = RiverCard8,
        Seven = RiverCard72,
    }
}
