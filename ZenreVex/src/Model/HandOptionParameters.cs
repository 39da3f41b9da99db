namespace ZenreVex.Model
{
    /// <summary>
    /// Keys of Filter.HandOptions: conditions on the hand as a whole. Ranges come as a Left and a
    /// Right bound, flags as 1 or 0; PlayersPosition holds a Positions mask cast to double. The
    /// values are saved with filters, so existing numbers must never change.
    /// </summary>
    public enum HandOptionParameters
    {
        BBLeft = 1,
        BBRight = 2,
        HeroOnBb = 3,
        HeroOnSB = 4,
        HeroOnSBOrBB = 5,
        ChipsumLeft = 6,
        ChipsumRight = 7,
        PlayersInHandLeft = 8,
        PlayersInHandRight = 9,
        IsZoom = 10,
        AnteLeft = 11,
        AnteRight = 12,
        FishOnBB = 13,
        FishOnSB = 14,
        FishOnSBorBB = 15,
        RegsOnBlinds = 16,
        SomebodyPostedBlindsOutOfQueue = 17,
        BBHiddenRight = 18,
        BuyInHiddenRight = 19,
        PlayersPosition = 20,
        /// <summary>
        /// The names a pack lock writes (LockConfig) for the hidden upper bounds that
        /// HandOptionsParametersOverlayHelper reads as BBHiddenRight and BuyInHiddenRight.
        /// </summary>
        VillainMaxBb = BBHiddenRight,
        VillainMaxBuyin = BuyInHiddenRight,
    }
}
