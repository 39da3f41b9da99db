/*
 * Serves a caller-supplied list of nickname/room pairs as the player set through the
 * IPlayersProvider interface.
 */
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public class MultiplePlayerProvider : IPlayersProvider
    {
        private readonly List<NicknameRoom> players;

        public MultiplePlayerProvider(List<NicknameRoom> players)
        {
            // The list is kept by reference, not copied, so later caller edits show in GetPlayers.
            this.players = players;
        }

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            return players;
        }
    }
}
