using System;
using System.Collections.Generic;
using System.Globalization;
using Npgsql;
using ZenreVex.Database.Queries;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The state of the program's database: its schema version and the counters and flags kept in
    /// key_value (CreateDatabaseQueries.PostBuild writes their first values).
    /// </summary>
    public static class DatabaseService
    {
        /// <summary>
        /// The schema version this program builds and upgrades to, as PostBuild writes it.
        /// </summary>
        public const int CurrentDbVersion = 20160521;

        public const string DbVersionKey = "dbversion";
        public const string ImportNumberKey = "import_nmb";
        private const string HandsCountKey = "hh_count";
        private const string BuiltHandsCountKey = "built_hands_count";
        private const string IsHandHistoryConsistentKey = "is_handhistory_consistent";
        private const string IsPlayersPdiConsistentKey = "is_players_pdi_consistent";
        private const string MinDatePlayedKey = "min_date_played";
        private const string MaxDatePlayedKey = "max_date_played";

        /// <summary>
        /// Whether the database was built to the end: the key-value entries are written last, so a
        /// database whose build broke off has no dbversion.
        /// </summary>
        public static bool IsBuilt(ServerConnection serverConnection, string databaseName)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            {
                if (!(bool)connection.ExecuteScalar("select to_regclass('key_value') is not null"))
                    return false;

                return connection.ExecuteScalar("select value from key_value where key = @key",
                    new NpgsqlParameter("key", DbVersionKey)) != null;
            }
        }

        /// <summary>
        /// Brings a database of an older schema version to the current one and records the new
        /// version; a current database is left as it is.
        /// </summary>
        public static void UpdateDatabase()
        {
            if (GetIntValue(DbVersionKey) >= CurrentDbVersion)
                return;

            CreateDatabaseQueries.UpdateDatabase();
            SetValue(DbVersionKey, CurrentDbVersion.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Hands stored in handhistory, by the counter the import keeps.
        /// </summary>
        public static int GetHandsCount()
        {
            return GetIntValue(HandsCountKey);
        }

        public static int GetBuiltHandsCount()
        {
            return GetIntValue(BuiltHandsCountKey);
        }

        public static bool IsDatabaseEmpty()
        {
            return GetHandsCount() == 0;
        }

        public static bool DatabaseContainsHand(long gameNumber, Rooms room)
        {
            return "select 1 from handhistory where room_id = @room and gamenumber = @gamenumber limit 1".ExecuteScalar(
                new NpgsqlParameter("room", (short)room), new NpgsqlParameter("gamenumber", gameNumber)) != null;
        }

        /// <summary>
        /// The stored hands whose id is greater than the given one, in the order of their ids, read
        /// one by one as the caller goes on; hands whose text no longer parses are left out.
        /// </summary>
        public static IEnumerable<Hand> GetHandsWithIdGreaterThan(int handId)
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var command = new NpgsqlCommand("select hh_id, hh from handhistory where hh_id > @id order by hh_id", connection))
            {
                command.Parameters.Add(new NpgsqlParameter("id", handId));
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Hand hand = Hand.FromHandHistory(reader.GetString(1));
                        if (hand == null)
                            continue;

                        hand.IdInDatabase = reader.GetInt32(0);
                        yield return hand;
                    }
                }
            }
        }

        public static bool IsHandHistoryConstistent
        {
            get => GetValue(IsHandHistoryConsistentKey) == "1";
            set => SetValue(IsHandHistoryConsistentKey, value ? "1" : "0");
        }

        public static bool IsPlayersPdiConsistent
        {
            get => GetValue(IsPlayersPdiConsistentKey) == "1";
            set => SetValue(IsPlayersPdiConsistentKey, value ? "1" : "0");
        }

        /// <summary>
        /// The earliest hand's date; DateTime.MaxValue while none is recorded, so any hand's date
        /// is earlier.
        /// </summary>
        public static DateTime MinDatePlayed
        {
            get => GetDateValue(MinDatePlayedKey) ?? DateTime.MaxValue;
            set => SetValue(MinDatePlayedKey, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The latest hand's date; DateTime.MinValue while none is recorded.
        /// </summary>
        public static DateTime MaxDatePlayed
        {
            get => GetDateValue(MaxDatePlayedKey) ?? DateTime.MinValue;
            set => SetValue(MaxDatePlayedKey, value.ToString("o", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The value under the key, or null when the key is absent.
        /// </summary>
        public static string GetValue(string key)
        {
            return (string)"select value from key_value where key = @key".ExecuteScalar(new NpgsqlParameter("key", key));
        }

        /// <summary>
        /// The value under the key as a number; 0 when the key is absent or its value empty.
        /// </summary>
        public static int GetIntValue(string key)
        {
            var value = GetValue(key);
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetValue(string key, string value)
        {
            "insert into key_value (key, value) values (@key, @value) on conflict (key) do update set value = excluded.value".ExecuteNonQuery(
                new NpgsqlParameter("key", key), new NpgsqlParameter("value", value));
        }

        private static DateTime? GetDateValue(string key)
        {
            var value = GetValue(key);
            if (string.IsNullOrEmpty(value))
                return null;

            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
