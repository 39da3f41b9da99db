namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's own actions on one postflop street, in order, one letter each: F fold, X
    /// check, C call, B bet, R raise. None is a street the player did not act on.
    /// </summary>
    public enum PostflopActionRows
    {
        None = 0,
        F,
        X,
        C,
        B,
        R,
        XF,
        XC,
        XR,
        CF,
        CC,
        CR,
        BF,
        BC,
        BR,
        RF,
        RC,
        RR,
        XRF,
        XRC,
        XRR,
        BRF,
        BRC,
        BRR
    }
}
