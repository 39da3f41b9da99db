using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// What the player's hole cards make with the board on a street; a hand-strength cell holds
    /// one mask per street.
    /// </summary>
    [Flags]
    public enum HandValues : long
    {
        PairSecond = 1L << 0,
        PairThird = 1L << 1,
        Set = 1L << 2,
    }
}
