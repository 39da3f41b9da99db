/*
 * Finds which known player took part in a given hand and returns the nickname of the first
 * provider entry that matches it.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Linq;

namespace ZenreVex.Common
{
    public static class PlayersProviderExtensions
    {
        public static string GetFirstPlayerNickname(this IPlayersProvider provider, Hand hand)
        {
            // An entry matches only when its room equals the hand's room and the hand also
            // contains its nickname.
            NicknameRoom player = provider.GetPlayers()
                .FirstOrDefault(x => hand.Room == x.Room && hand.ContainsPlayer(x.Nickname));

            return player.Nickname;
        }
    }
}
