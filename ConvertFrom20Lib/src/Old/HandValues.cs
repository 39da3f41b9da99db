using System;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// What the hole cards make with the board, as 2.0 masked it. TwoPairOrTrips was one bucket in
    /// 2.0; FilterConverter splits it into PairSecond, PairThird and Set.
    /// </summary>
    [Flags]
    public enum HandValues
    {
        PairSecond = 1 << 0,
        PairThird = 1 << 1,
        Set = 1 << 2,
        TwoPairOrTrips = 1 << 3,
    }
}
