using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The players that have statistics in player_pdi, with their hands. One list serves the whole
    /// program, as there is one database; Load reads it anew.
    /// </summary>
    public class PlayersRepository
    {
        private static List<PlayerHandsData> s_players = new List<PlayerHandsData>();

        public void Load()
        {
            s_players = "select nickname, room_id, coalesce(sum(hands_count), 0) from player_pdi group by nickname, room_id".ExecuteQuery(dr =>
                new PlayerHandsData
                {
                    Player = new NicknameRoom { Nickname = dr.GetString(0), Room = (Rooms)dr.GetInt32(1) },
                    HandsCount = (int)dr.GetInt64(2)
                });
        }

        public static int PlayersCount => s_players.Count;

        /// <summary>
        /// The player with the most hands; null while there are no players.
        /// </summary>
        public static PlayerHandsData GetMostActivePlayer()
        {
            return s_players.OrderByDescending(x => x.HandsCount).FirstOrDefault();
        }
    }
}
