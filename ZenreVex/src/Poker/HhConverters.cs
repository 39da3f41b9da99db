namespace ZenreVex.Poker
{
    /// <summary>
    /// Third-party programs that convert hand histories of rooms that are not read directly.
    /// </summary>
    public enum HhConverters
    {
        [Name("Planet Converter")]
        PlanetConverter,
        [Name("Kings Converter")]
        KingsConverter
    }
}
