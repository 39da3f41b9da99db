using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// A player with statistics in the database and the number of hands they cover.
    /// </summary>
    public class PlayerHandsData
    {
        public NicknameRoom Player { get; set; }

        public int HandsCount { get; set; }
    }
}
