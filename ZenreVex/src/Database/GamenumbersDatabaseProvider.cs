using System.Collections.Generic;
using Npgsql;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Game numbers of the hands in handhistory, read per room on first use and then kept in
    /// memory; Add keeps them up to date as hands are stored.
    /// </summary>
    public class GamenumbersDatabaseProvider
    {
        private readonly Dictionary<Rooms, HashSet<long>> _gamenumbers = new Dictionary<Rooms, HashSet<long>>();

        public bool Contains(long gameNumber, Rooms room)
        {
            lock (_gamenumbers)
                return GetOrLoad(room).Contains(gameNumber);
        }

        public void Add(long gameNumber, Rooms room)
        {
            lock (_gamenumbers)
                GetOrLoad(room).Add(gameNumber);
        }

        private HashSet<long> GetOrLoad(Rooms room)
        {
            if (!_gamenumbers.TryGetValue(room, out var gamenumbers))
            {
                gamenumbers = new HashSet<long>("select gamenumber from handhistory where room_id = @room and gamenumber is not null".ExecuteQuery(
                    dr => dr.GetInt64(0), new NpgsqlParameter("room", (short)room)));
                _gamenumbers[room] = gamenumbers;
            }

            return gamenumbers;
        }
    }
}
