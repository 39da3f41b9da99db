/*
 * Keeps the per-player records for one hand in PlayerDatas, and finds or appends the record for a
 * nickname in a room, so repeated lookups for the same pair share one record.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class BuildStatsHandData
    {
        public List<PlayerCheckData> PlayerDatas;
        public Hand Hand;

        public PlayerCheckData GetOrCreate(string nickname, Rooms room)
        {
            var player = PlayerDatas.FirstOrDefault(x => x.Player.Nickname == nickname && x.Player.Room == room);
            if (player == null)
            {
                // A new record takes its game type from Hand, so Hand must be set before an
                // unknown player is looked up.
                player = new PlayerCheckData
                         {
                                 Player = new NicknameRoom
                                          {
                                                  Nickname = nickname,
                                                  Room = room,
                                          },
                                 GameType = Hand.GameType,
                         };
                PlayerDatas.Add(player);
            }

            return player;
        }
    }
}
