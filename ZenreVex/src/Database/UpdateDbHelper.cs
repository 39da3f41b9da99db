using System.Collections.Generic;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Fills in what a database made by an older version lacks besides its schema version
    /// (DatabaseService.UpdateDatabase sees to that).
    /// </summary>
    public static class UpdateDbHelper
    {
        /// <summary>
        /// The counters and flags of key_value with the first values CreateDatabaseQueries.PostBuild
        /// gives them.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] KeyValueDefaults =
        {
            new KeyValuePair<string, string>("import_nmb", "1"),
            new KeyValuePair<string, string>("built_hands_count", "0"),
            new KeyValuePair<string, string>("hh_count", "0"),
            new KeyValuePair<string, string>("hh_id_of_last_built_hand", "0"),
            new KeyValuePair<string, string>("max_imported_summary_id", "0"),
            new KeyValuePair<string, string>("tournament_summaries_count", "0"),
            new KeyValuePair<string, string>("tournament_summaries_built_count", "0"),
            new KeyValuePair<string, string>("is_handhistory_consistent", "1"),
            new KeyValuePair<string, string>("is_players_pdi_consistent", "1"),
            new KeyValuePair<string, string>("min_date_played", ""),
            new KeyValuePair<string, string>("max_date_played", ""),
        };

        /// <summary>
        /// Writes each missing key_value entry with its first value; entries present keep theirs.
        /// </summary>
        public static void Update()
        {
            using (var connection = ConnectionProvider.OpenConnection())
            {
                foreach (var entry in KeyValueDefaults)
                {
                    connection.ExecuteNonQuery("insert into key_value (key, value) values (@key, @value) on conflict (key) do nothing",
                        new NpgsqlParameter("key", entry.Key), new NpgsqlParameter("value", entry.Value));
                }
            }
        }
    }
}
