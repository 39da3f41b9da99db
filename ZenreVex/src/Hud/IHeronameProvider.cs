namespace ZenreVex.Hud
{
    /// <summary>
    /// The user's nickname at a room, for live hands whose messages don't name the hero.
    /// </summary>
    public interface IHeronameProvider
    {
        string GetHeroname();
    }
}
