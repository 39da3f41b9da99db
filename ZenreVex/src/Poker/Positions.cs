using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// One bit per seat, counted back from the big blind: BB is bit 0 and UTG bit 9, so a seat
    /// with a higher value acts later after the flop and the blinds compare lowest. A table of n
    /// players uses the n lowest bits (six-max is BB, SB, BTN, CO, MP2, MP1).
    /// </summary>
    [Flags]
    public enum Positions
    {
        None = 0,
        NONE = None,
        BB = 1 << 0,
        SB = 1 << 1,
        BTN = 1 << 2,
        CO = 1 << 3,
        MP2 = 1 << 4,
        MP1 = 1 << 5,
        MP = 1 << 6,
        UTG2 = 1 << 7,
        UTG1 = 1 << 8,
        UTG = 1 << 9,
        /// <summary>
        /// A bit of its own outside the ten seats, so it is neither a seat nor part of a mask.
        /// </summary>
        Unknown = 1 << 10,
        Early = UTG | UTG1 | UTG2,
        Middle = MP | MP1 | MP2,
        All = UTG | UTG1 | UTG2 | MP | MP1 | MP2 | CO | BTN | SB | BB
    }
}
