using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The statistics of the players seated at each open table, kept while they sit there so a
    /// HUD update reads them once, not at every hand. A player who leaves the table is dropped.
    /// </summary>
    public class TablesPsdCache
    {
        private readonly Dictionary<IntPtr, Dictionary<string, PlayerStatisticsData>> _tables =
            new Dictionary<IntPtr, Dictionary<string, PlayerStatisticsData>>();

        // The statistics of the hands played at each table, for its table statistics mode: kept
        // in memory while the table is open, never saved.
        private readonly Dictionary<IntPtr, BuildStatsHelper> _tableStats = new Dictionary<IntPtr, BuildStatsHelper>();

        /// <summary>
        /// The player's statistics, read through the program's statistics provider the first time
        /// the player is met at the table.
        /// </summary>
        public PlayerStatisticsData GetPsd(IntPtr tableHwnd, NicknameRoom player)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out Dictionary<string, PlayerStatisticsData> players))
                    _tables[tableHwnd] = players = new Dictionary<string, PlayerStatisticsData>();

                if (players.TryGetValue(player.Nickname, out PlayerStatisticsData psd))
                    return psd;
            }

            PlayerStatisticsData loaded = Workflow.Get<PsdCache>()?.GetPsd(player);
            lock (_tables)
            {
                if (loaded != null && _tables.TryGetValue(tableHwnd, out Dictionary<string, PlayerStatisticsData> players))
                    players[player.Nickname] = loaded;
            }
            return loaded;
        }

        /// <summary>
        /// Drops the players no longer at the table, and those whose statistics the auto import has
        /// changed since, so they are read anew.
        /// </summary>
        public void CheckLeavedPlayers(IntPtr tableHwnd, List<string> playersAtTable)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out Dictionary<string, PlayerStatisticsData> players))
                    return;

                foreach (string nickname in players.Where(x => !playersAtTable.Contains(x.Key) || x.Value.IsChangedByAutoImport)
                             .Select(x => x.Key).ToList())
                    players.Remove(nickname);
            }
        }

        /// <summary>
        /// For anonymous tables, whose seat names don't stay with one person: every name not in the
        /// current hand is dropped.
        /// </summary>
        public void RemoveLeavedPlayers(IntPtr tableHwnd, List<string> playersAtTable)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(tableHwnd, out Dictionary<string, PlayerStatisticsData> players))
                    return;

                foreach (string nickname in players.Keys.Where(x => !playersAtTable.Contains(x)).ToList())
                    players.Remove(nickname);
            }
        }

        /// <summary>
        /// Counts an auto-imported hand in the statistics at its table of the players dealt in.
        /// Runs on the import's thread.
        /// </summary>
        public void OnHandImported(IntPtr tableHwnd, Hand hand)
        {
            BuildStatsHelper stats;
            lock (_tables)
            {
                if (!_tableStats.TryGetValue(tableHwnd, out stats))
                    _tableStats[tableHwnd] = stats = new BuildStatsHelper(null);
            }
            stats.HandleHand(hand, false);
        }

        /// <summary>
        /// The player's statistics at this table only; null when no hand of his at the table was
        /// counted.
        /// </summary>
        public PlayerStatisticsData GetTablePsd(IntPtr tableHwnd, NicknameRoom player)
        {
            BuildStatsHelper stats;
            lock (_tables)
            {
                if (!_tableStats.TryGetValue(tableHwnd, out stats))
                    return null;
            }
            // Each counted hand adds the player's report row.
            PlayerStatisticsData psd = stats.GetPsd(player.Nickname, player.Room, 0);
            return psd.ReportData != null ? psd : null;
        }

        /// <summary>Forgets a table that was closed, and its statistics.</summary>
        public void RemoveTable(IntPtr tableHwnd)
        {
            lock (_tables)
            {
                _tables.Remove(tableHwnd);
                _tableStats.Remove(tableHwnd);
            }
        }
    }
}
