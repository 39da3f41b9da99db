/*
 * GetHands lazily pages through handhistory for the player's room, 200 rows at a time by
 * descending hh_id. The public methods take what they need and copy it into a list, so no more
 * pages are queried than their results require.
 */
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Reads a player's last hands from handhistory: the texts of his room naming him, latest
    /// first, then built, keeping those he was dealt in.
    /// </summary>
    public class LastHandsProvider : ILastHandsProvider
    {
        public IEnumerable<Hand> GetLastHands(NicknameRoom player, int maxLastHands)
        {
            return GetHands(player).Take(maxLastHands).ToList();
        }

        public IEnumerable<Hand> GetLastHandsKnownCards(NicknameRoom player, int maxLastHands)
        {
            return GetHands(player).Where(x => x.FindPlayer(player.Nickname).IsCardsKnown).Take(maxLastHands).ToList();
        }

        private static IEnumerable<Hand> GetHands(NicknameRoom player)
        {
            int lastId = int.MaxValue;
            while (true)
            {
                // strpos only narrows the rows by their text, and each parsed hand is checked for
                // the player below. Each page asks for ids below the smallest id of the page
                // before, starting from int.MaxValue.
                List<(int Id, string Hh)> page = ("select hh_id, hh from handhistory where room_id = @room and strpos(hh, @nickname) > 0 and hh_id < @before " +
                                                  "order by hh_id desc limit 200").ExecuteQuery(
                    dr => (dr.GetInt32(0), dr.GetString(1)),
                    new NpgsqlParameter("room", (short)player.Room), new NpgsqlParameter("nickname", player.Nickname), new NpgsqlParameter("before", lastId));
                // A page shorter than 200 still leads to one more query, which comes back empty
                // and ends the sequence.
                if (page.Count == 0)
                    yield break;

                foreach ((int id, string hh) in page)
                {
                    Hand hand = Hand.FromHandHistory(hh);
                    if (hand != null && hand.ContainsPlayer(player.Nickname))
                    {
                        hand.IdInDatabase = id;
                        yield return hand;
                    }
                }

                lastId = page.Min(x => x.Id);
            }
        }
    }
}
