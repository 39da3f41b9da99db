/*
 * Provider that yields a single nickname/room pair as the whole player set.
 */
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public class SinglePlayersProvider : IPlayersProvider
    {
        private readonly NicknameRoom nicknameRoom;

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            // Iterator method, so the field is read each time the sequence is enumerated.
            yield return nicknameRoom;
        }
    }
}
