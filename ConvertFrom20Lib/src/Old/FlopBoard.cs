using System;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// Flop texture flags of 2.0. Its rank buckets were wider than the current ones (QJ, T8,
    /// 98); FilterConverter splits them, the other flags keep their names.
    /// </summary>
    [Flags]
    public enum FlopBoard
    {
        HighCardA = 1 << 0,
        HighCardK = 1 << 1,
        HighCardQJ = 1 << 2,
        HighCardT8 = 1 << 3,
        HighCard98 = 1 << 4,
        HighCard72 = 1 << 5,

        SecondCardK = 1 << 6,
        SecondCardQJ = 1 << 7,
        SecondCardT8 = 1 << 8,
        SecondCard98 = 1 << 9,
        SecondCard72 = 1 << 10,

        ThirdCardQJ = 1 << 11,
        ThirdCardT8 = 1 << 12,
        ThirdCard72 = 1 << 13,

        ThreeOnBoard = 1 << 14,
        BoardPairedAboveThirdCard = 1 << 15,
        BoardPairedBelowThirdCard = 1 << 16,

        AllThreeCardsOfOneSuit = 1 << 17,
        ExactlyTwoCardsOfOneSuit = 1 << 18,
        AllThreeCardsOfDifferrentSuit = 1 << 19,

        AllThreeCardsInARow = 1 << 20,
        CardsAreInARow1Gap = 1 << 21,
        CardsAreInARow2Gap = 1 << 22,
        AnyTwoCardsAreConnected = 1 << 23,
        TwoCardsAreGapped = 1 << 24,
    }
}
