using System;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// Turn texture flags of 2.0. The turn card's rank came in three buckets (A, KJ, T and lower)
    /// that FilterConverter splits; the other flags keep their names.
    /// </summary>
    [Flags]
    public enum TurnBoard
    {
        xxyz = 1 << 0,
        xxyy = 1 << 1,
        xxxy = 1 << 2,
        xxxx = 1 << 3,

        A = 1 << 4,
        KJ = 1 << 5,
        TLower = 1 << 6,
        TurnIsAnOverCard = 1 << 7,

        AllFourCardsOfOneSuit = 1 << 8,
        TurnIsTheThirdCardOfSuit = 1 << 9,
        FourDifferentSuitOnBoard = 1 << 10,

        AllFourCardsInRow = 1 << 11,
        AtLeast2CardsWith1Gap = 1 << 12,
        AllFourCardsInRowWithGap = 1 << 13,
    }
}
