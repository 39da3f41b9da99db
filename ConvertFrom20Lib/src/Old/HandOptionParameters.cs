namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// Keys of a 2.0 Filter.HandOptions. FilterConverter maps them to
    /// ZenreVex.Model.HandOptionParameters by name, ignoring case (2.0 wrote HeroOnBB, the current
    /// model HeroOnBb).
    /// </summary>
    public enum HandOptionParameters
    {
        BBLeft,
        BBRight,
        HeroOnBB,
        HeroOnSB,
        HeroOnSBOrBB,
        ChipsumLeft,
        ChipsumRight,
        PlayersInHandLeft,
        PlayersInHandRight,
        IsZoom,
        AnteLeft,
        AnteRight,
        FishOnBB,
        FishOnSB,
        FishOnSBorBB,
        RegsOnBlinds,
        SomebodyPostedBlindsOutOfQueue,
        PlayersPosition,
    }
}
