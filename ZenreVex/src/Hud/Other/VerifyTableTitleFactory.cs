using ZenreVex.Poker;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// The check of a room's table window titles: a title is complete once it holds what the
    /// room's title parser reads the table's name up to.
    /// </summary>
    public static class VerifyTableTitleFactory
    {
        public static IVerifyTableTitle GetVerifyTableTitle(Rooms room)
        {
            switch (room)
            {
                case Rooms.PokerStars:
                case Rooms.WinningPokerNetwork:
                case Rooms.Microgaming:
                    return new VerifyTableTitleContains("-");
                case Rooms.Winamax:
                    return new VerifyTableTitleContains("/");
                default:
                    return new VerifyTableTitleContains(null);
            }
        }
    }
}
