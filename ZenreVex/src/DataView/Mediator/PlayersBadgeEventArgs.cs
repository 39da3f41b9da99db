using ZenreVex.Model;
using ZenreVex.Poker;

namespace Common.Mediator
{
    /// <summary>
    /// A badge was given to a player, or taken from him, in a game type.
    /// </summary>
    public class PlayersBadgeEventArgs
    {
        public NicknameRoom Player { get; set; }

        public int BadgeId { get; set; }

        public GameTypeOption GameTypeOption { get; set; }
    }
}
