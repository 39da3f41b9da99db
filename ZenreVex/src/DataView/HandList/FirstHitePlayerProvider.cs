using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// The player in focus of a hand is the first of the given players who sat in it (hands of
    /// several players' sessions, e.g. a player and his aliases, are listed together).
    /// </summary>
    public class FirstHitePlayerProvider : IFocusedPlayerProvider
    {
        private readonly IPlayersProvider players;

        public FirstHitePlayerProvider(IPlayersProvider players)
        {
            this.players = players;
        }

        public string GetPlayerInFocus(Hand hand)
        {
            return players.GetFirstPlayerNickname(hand);
        }
    }
}
