using ZenreVex.Poker;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// Who the user is at a room: the hero of the room's hands the program has met last.
    /// </summary>
    public static class HeronameProviderFactory
    {
        public static IHeronameProvider GetHeronameProvider(Rooms room)
        {
            return new LastHeronameProvider(room);
        }
    }
}
