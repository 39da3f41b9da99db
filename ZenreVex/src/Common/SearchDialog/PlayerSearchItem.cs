using ZenreVex.Poker;

namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// A player in the player search dialog, searched by "nickname (room)".
    /// </summary>
    public class PlayerSearchItem : ISearchableItem
    {
        public PlayerSearchItem(NicknameRoom player)
        {
            Player = player;
        }

        public NicknameRoom Player { get; }

        public string SearchableText => Player.ToString();

        public bool HitsSearchCriteria { get; set; }

        public int SearchPriority { get; set; } = int.MaxValue;
    }
}
