namespace ZenreVex.Import
{
    /// <summary>
    /// Registered for the hands counter cells of the HUD, which come into the build with it.
    /// </summary>
    public class HandsCounterDataProvider
    {
    }
}
