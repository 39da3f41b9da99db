namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's own actions on the preflop street, in order, one letter each: F fold, X check,
    /// C call, R raise. None is a street with no voluntary action. A row that is a prefix of
    /// another (C of CR) is its start, see ActionRowsHelper.StartsWith.
    /// </summary>
    public enum PreflopActionRows
    {
        None = 0,
        F,
        X,
        C,
        R,
        XF,
        XC,
        XR,
        CF,
        CC,
        CR,
        RF,
        RC,
        RR,
        XRF,
        XRC,
        XRR,
        CRF,
        CRC,
        CRR,
        RRF,
        RRC,
        RRR
    }
}
