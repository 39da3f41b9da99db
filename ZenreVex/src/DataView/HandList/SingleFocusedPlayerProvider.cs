using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Every hand of the list is shown for the same player.
    /// </summary>
    public class SingleFocusedPlayerProvider : IFocusedPlayerProvider
    {
        private readonly NicknameRoom player;

        public SingleFocusedPlayerProvider(NicknameRoom player)
        {
            this.player = player;
        }

        public string GetPlayerInFocus(Hand hand)
        {
            return player.Nickname;
        }
    }
}
