using System.Collections.Generic;
using System.Threading.Tasks;
using Npgsql;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Every player's base statistics (hands, VPIP, PFR, limps) from the players table, kept in
    /// memory; imports add to them and FlushChanges writes the changed players back.
    /// </summary>
    public class PlayersBaseStatsRepository
    {
        private readonly Dictionary<NicknameRoom, BaseStats> _stats = new Dictionary<NicknameRoom, BaseStats>();
        private readonly HashSet<NicknameRoom> _changed = new HashSet<NicknameRoom>();
        private Task _loading = Task.CompletedTask;

        public void LoadInBackground()
        {
            _loading = Task.Run(Load);
        }

        /// <summary>
        /// Returns once the players are loaded; a failed load throws here.
        /// </summary>
        public void WaitLoadingPlayers()
        {
            _loading.Wait();
        }

        /// <summary>
        /// A copy of the player's statistics, or null for a player not seen yet.
        /// </summary>
        public BaseStats GetBaseStats(NicknameRoom player)
        {
            WaitLoadingPlayers();
            lock (_stats)
            {
                if (!_stats.TryGetValue(player, out var stats))
                    return null;

                return new BaseStats
                {
                    Hands = stats.Hands, VpipCases = stats.VpipCases, PfrCases = stats.PfrCases,
                    VpipOpps = stats.VpipOpps, LimpCases = stats.LimpCases, LimpOpps = stats.LimpOpps
                };
            }
        }

        /// <summary>
        /// Counts one more hand of the player with what he did in it.
        /// </summary>
        public void UpdateBaseStats(PlayerBaseStatsData data, Rooms room)
        {
            WaitLoadingPlayers();
            var player = new NicknameRoom { Nickname = data.Nickname, Room = room };
            lock (_stats)
            {
                if (!_stats.TryGetValue(player, out var stats))
                    _stats[player] = stats = new BaseStats();

                stats.Hands++;
                if (data.DidVpip) stats.VpipCases++;
                if (data.DidPfr) stats.PfrCases++;
                if (data.VpipOpp) stats.VpipOpps++;
                if (data.DidLimp) stats.LimpCases++;
                if (data.LimpOpp) stats.LimpOpps++;

                _changed.Add(player);
            }
        }

        /// <summary>
        /// Writes the players changed since the last flush, all in one transaction.
        /// </summary>
        public void FlushChanges()
        {
            var rows = new List<KeyValuePair<NicknameRoom, BaseStats>>();
            lock (_stats)
            {
                foreach (var player in _changed)
                    rows.Add(new KeyValuePair<NicknameRoom, BaseStats>(player, _stats[player]));
                _changed.Clear();
            }

            if (rows.Count == 0)
                return;

            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var row in rows)
                {
                    var parameters = new[]
                    {
                        new NpgsqlParameter("nickname", row.Key.Nickname),
                        new NpgsqlParameter("room", (int)row.Key.Room),
                        new NpgsqlParameter("hands", row.Value.Hands),
                        new NpgsqlParameter("vpip_cases", row.Value.VpipCases),
                        new NpgsqlParameter("pfr_cases", row.Value.PfrCases),
                        new NpgsqlParameter("vpip_opps", row.Value.VpipOpps),
                        new NpgsqlParameter("limp_cases", row.Value.LimpCases),
                        new NpgsqlParameter("limp_opps", row.Value.LimpOpps)
                    };

                    var updated = connection.ExecuteNonQuery(
                        "update players set hands = @hands, vpip_cases = @vpip_cases, pfr_cases = @pfr_cases, vpip_opps = @vpip_opps, " +
                        "limp_cases = @limp_cases, limp_opps = @limp_opps where nickname = @nickname and room_id = @room", parameters);

                    if (updated == 0)
                    {
                        connection.ExecuteNonQuery(
                            "insert into players (nickname, room_id, hands, vpip_cases, pfr_cases, vpip_opps, limp_cases, limp_opps) " +
                            "values (@nickname, @room, @hands, @vpip_cases, @pfr_cases, @vpip_opps, @limp_cases, @limp_opps)",
                            Clone(parameters));
                    }
                }

                transaction.Commit();
            }
        }

        private void Load()
        {
            var rows = ("select nickname, room_id, coalesce(hands, 0), coalesce(vpip_cases, 0), coalesce(pfr_cases, 0), " +
                        "coalesce(vpip_opps, 0), coalesce(limp_cases, 0), coalesce(limp_opps, 0) from players").ExecuteQuery(dr =>
                new KeyValuePair<NicknameRoom, BaseStats>(
                    new NicknameRoom { Nickname = dr.GetString(0), Room = (Rooms)dr.GetInt32(1) },
                    new BaseStats
                    {
                        Hands = dr.GetInt32(2), VpipCases = dr.GetInt32(3), PfrCases = dr.GetInt32(4),
                        VpipOpps = dr.GetInt32(5), LimpCases = dr.GetInt32(6), LimpOpps = dr.GetInt32(7)
                    }));

            lock (_stats)
            {
                _stats.Clear();
                // Each player has one row, as FlushChanges writes them.
                foreach (var row in rows)
                    _stats[row.Key] = row.Value;
            }
        }

        /// <summary>
        /// A parameter belongs to one command only, so a second command gets copies.
        /// </summary>
        private static NpgsqlParameter[] Clone(NpgsqlParameter[] parameters)
        {
            var copies = new NpgsqlParameter[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
                copies[i] = parameters[i].Clone();
            return copies;
        }
    }
}
