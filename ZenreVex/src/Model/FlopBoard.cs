using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// Flop texture flags; BoardToMaskConverter sets one flag of each rank bucket and every
    /// texture flag that applies. The Nine/Eight names are the same buckets as 9/8, as the 2.0
    /// filters called them.
    /// </summary>
    [Flags]
    public enum FlopBoard : long
    {
        HighCardA = 1L << 0,
        HighCardK = 1L << 1,
        HighCardQ = 1L << 2,
        HighCardJ = 1L << 3,
        HighCardT = 1L << 4,
        HighCard9 = 1L << 5,
        HighCard8 = 1L << 6,
        HighCard72 = 1L << 7,

        SecondCardK = 1L << 8,
        SecondCardQ = 1L << 9,
        SecondCardJ = 1L << 10,
        SecondCardT = 1L << 11,
        SecondCard9 = 1L << 12,
        SecondCard8 = 1L << 13,
        SecondCard72 = 1L << 14,

        ThirdCardQ = 1L << 15,
        ThirdCardJ = 1L << 16,
        ThirdCardT = 1L << 17,
        ThirdCard9 = 1L << 18,
        ThirdCard8 = 1L << 19,
        ThirdCard72 = 1L << 20,

        ThreeOnBoard = 1L << 21,
        BoardPairedAboveThirdCard = 1L << 22,
        BoardPairedBelowThirdCard = 1L << 23,

        AllThreeCardsOfOneSuit = 1L << 24,
        ExactlyTwoCardsOfOneSuit = 1L << 25,
        AllThreeCardsOfDifferrentSuit = 1L << 26,

        AllThreeCardsInARow = 1L << 27,
        CardsAreInARow1Gap = 1L << 28,
        CardsAreInARow2Gap = 1L << 29,
        AnyTwoCardsAreConnected = 1L << 30,
        TwoCardsAreGapped = 1L << 31,

        HighCardNine = HighCard9,
        HighCardEight = HighCard8,
        SecondCardNine = SecondCard9,
        SecondCardEight = SecondCard8,
        ThirdCardNine = ThirdCard9,
        ThirdCardEight = ThirdCard8,
    }
}
