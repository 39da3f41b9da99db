using System;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// River texture flags of 2.0. The river card's rank came in three buckets (A, KJ, T and
    /// lower) that FilterConverter splits; the other flags keep their names.
    /// </summary>
    [Flags]
    public enum RiverBoard
    {
        xxyyz = 1 << 0,
        xxxyz = 1 << 1,
        xxxyy = 1 << 2,
        xxxxy = 1 << 3,

        A = 1 << 4,
        KJ = 1 << 5,
        TLower = 1 << 6,
        RiverIsOvercard = 1 << 7,

        FiveFlushCardOnBoard = 1 << 8,
        FourFlushCardsOnBoard = 1 << 9,
        ThirdCardToFlush = 1 << 10,

        StraightOnBoard = 1 << 11,
        FourCardsInARow = 1 << 12,
        FourCardInRowWith1Gap = 1 << 13,
    }
}
