/*
 * Reads the hand texts of another tracker's database, using one HandsTable description per table.
 * GetAllHands streams every table's hands in id order, optionally starting from a date.
 * GetNewHands remembers the highest id seen in each table and returns only rows above it; its
 * first call for a table just takes the current maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Reads hand histories from tables of another tracker: each table holds a hand's id and text,
    /// and its date in that table or in a summary table by the same id.
    /// </summary>
    public class SideTrackerDbService : ISideTrackerDbService
    {
        private readonly ServerConnection _serverConnection;
        private readonly string _databaseName;
        private readonly HandsTable[] _tables;
        /// <summary>
        /// Holds one slot per table, in the order of _tables, and stays null until the first
        /// GetNewHands call sets it.
        /// </summary>
        private readonly long?[] _lastIds;

        public SideTrackerDbService(string trackerName, ServerConnection serverConnection, string databaseName, params HandsTable[] tables)
        {
            TrackerName = trackerName;
            _serverConnection = serverConnection;
            _databaseName = databaseName;
            _tables = tables;
            _lastIds = new long?[tables.Length];
        }

        /// <summary>
        /// Where a tracker keeps hand texts: the table and its id and text columns, and the table
        /// and column of the date (the same table when DateTable is null).
        /// </summary>
        public class HandsTable
        {
            public string Table;
            public string IdColumn;
            public string TextColumn;
            public string DateTable;
            public string DateColumn;

            /// <summary>
            /// Example: Table "hands", id "id", text "txt" and DateTable "info" give "select h.id,
            /// h.txt from hands h join info d on d.id = h.id where &lt;condition&gt; order by
            /// h.id". The date table must use the same name for its id column.
            /// </summary>
            public string Select(string condition) =>
                $"select h.{IdColumn}, h.{TextColumn} from {Table} h" +
                (DateTable == null ? string.Empty : $" join {DateTable} d on d.{IdColumn} = h.{IdColumn}") +
                $" where {condition} order by h.{IdColumn}";

            /// <summary>
            /// Qualifies the date column with the alias of the table that holds it.
            /// </summary>
            public string Date => (DateTable == null ? "h." : "d.") + DateColumn;
        }

        public string TrackerName { get; }

        public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
        {
            foreach (HandsTable table in _tables)
            {
                foreach (string hh in Read(table, $"(@min_date is null or {table.Date} >= @min_date)",
                             new NpgsqlParameter("min_date", NpgsqlDbType.Timestamp) { Value = minDatePlayed == DateTime.MinValue ? (object)DBNull.Value : minDatePlayed }).Select(x => x.Hh))
                    yield return hh;
            }
        }

        public IEnumerable<string> GetNewHands()
        {
            var hands = new List<string>();
            for (int i = 0; i < _tables.Length; i++)
            {
                HandsTable table = _tables[i];
                if (_lastIds[i] == null)
                {
                    using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(_serverConnection, _databaseName))
                        _lastIds[i] = Convert.ToInt64(connection.ExecuteScalar($"select coalesce(max({table.IdColumn}), 0) from {table.Table}"));
                    continue;
                }

                // Rows come ordered by id, and the highest id read becomes the starting point of
                // the next call.
                List<(long Id, string Hh)> rows = Read(table, $"h.{table.IdColumn} > @last_id", new NpgsqlParameter("last_id", _lastIds[i].Value));
                if (rows.Count > 0)
                    _lastIds[i] = rows.Max(x => x.Id);
                hands.AddRange(rows.Select(x => x.Hh));
            }

            return hands;
        }

        private List<(long Id, string Hh)> Read(HandsTable table, string condition, NpgsqlParameter parameter)
        {
            // Convert.ToInt64 accepts both integer and bigint ids, and rows with a NULL text are
            // dropped.
            using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(_serverConnection, _databaseName))
                return connection.ExecuteQuery(table.Select(condition), dr => (Convert.ToInt64(dr[0]), dr.IsDBNull(1) ? null : dr.GetString(1)), parameter)
                    .Where(x => x.Item2 != null).ToList();
        }
    }
}
