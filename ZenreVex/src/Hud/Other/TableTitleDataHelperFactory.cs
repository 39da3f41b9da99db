using ZenreVex.Poker;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// The parser of a room's table window titles; null for a room whose titles are not read.
    /// </summary>
    public static class TableTitleDataHelperFactory
    {
        public static ITableTitleDataHelper GeTableTitleDataHelper(Rooms room)
        {
            switch (room)
            {
                case Rooms.PokerStars:
                    return new TTPrs();
                case Rooms.Pacific:
                    return new TableTitleDataHelperPAC();
                case Rooms.WinningPokerNetwork:
                    return new TableTitleDataHelperWPN();
                case Rooms.Microgaming:
                    return new TableTitleDataHelperMPN();
                case Rooms.Winamax:
                    return new TableTitleDataParserWinamax();
                default:
                    return null;
            }
        }
    }
}
