using System;
using System.Collections.Generic;
using System.Globalization;
using Common;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;
using ZenreVex.Import.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// A hand's stats are built when the build has passed its id (hh_id_of_last_built_hand) or it
    /// was marked with the current import number when stored (auto-imported hands are built at
    /// once). Clearing the statistics takes a new import number and starts the build over.
    /// </summary>
    public class UnbuiltHandsProvider : IUnbuiltHandsProvider
    {
        public const string HandsCountKey = "hh_count";
        public const string BuiltHandsCountKey = "built_hands_count";
        public const string LastBuiltHandIdKey = "hh_id_of_last_built_hand";

        private const string UnbuiltCondition = "hh_id > @last_built and last_import_nmb < @import_nmb";

        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands()
        {
            return GetUnbuiltHands(DateTime.MinValue);
        }

        /// <summary>
        /// The hands in the order they were stored, read in pages as they are enumerated.
        /// </summary>
        public IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed)
        {
            int lastId = DatabaseService.GetIntValue(LastBuiltHandIdKey);
            while (true)
            {
                List<HandHistoryFromDb> page = ($"select hh_id, hh, room_id from handhistory where {UnbuiltCondition} and hh_id > @after " +
                                                "and (@min_date is null or date_played >= @min_date) order by hh_id limit 1000").ExecuteQuery(
                    dr => new HandHistoryFromDb { HhDatabaseId = dr.GetInt32(0), Hh = dr.GetString(1), Room = (Rooms)dr.GetInt16(2) },
                    Parameters(minDatePlayed, new NpgsqlParameter("after", lastId)));
                if (page.Count == 0)
                    yield break;

                foreach (HandHistoryFromDb hand in page)
                    yield return hand;
                lastId = page[page.Count - 1].HhDatabaseId;
            }
        }

        public int GetUnbuiltHandsCount()
        {
            return GetUnbuiltHandsCount(DateTime.MinValue);
        }

        public int GetUnbuiltHandsCount(DateTime minDatePlayed)
        {
            return Convert.ToInt32($"select count(*) from handhistory where {UnbuiltCondition} and (@min_date is null or date_played >= @min_date)"
                .ExecuteScalar(Parameters(minDatePlayed)), CultureInfo.InvariantCulture);
        }

        public bool HasBuiltHands()
        {
            return DatabaseService.GetBuiltHandsCount() > 0;
        }

        public bool HasUnbuiltHands()
        {
            return $"select 1 from handhistory where {UnbuiltCondition} limit 1".ExecuteScalar(Parameters(DateTime.MinValue)) != null;
        }

        /// <summary>
        /// Counts one more hand built (by the auto import).
        /// </summary>
        public static void IncreamentBuiltHandsCount()
        {
            AddToValue(BuiltHandsCountKey, 1);
        }

        /// <summary>
        /// Records the end of a build: the hands it built and the last id it passed.
        /// </summary>
        public static void OnHandsBuilt(int count, int lastBuiltHandId)
        {
            AddToValue(BuiltHandsCountKey, count);
            if (lastBuiltHandId > DatabaseService.GetIntValue(LastBuiltHandIdKey))
                DatabaseService.SetValue(LastBuiltHandIdKey, lastBuiltHandId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Drops every player's statistics and base stats and starts the build of all stored hands
        /// and summaries over.
        /// </summary>
        public static void ClearAllStatistics()
        {
            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                connection.ExecuteNonQuery("delete from player_pdi");
                connection.ExecuteNonQuery("delete from players");
                connection.ExecuteNonQuery("update key_value set value = '0' where key = any(@keys)", new NpgsqlParameter("keys", new[]
                {
                    BuiltHandsCountKey, LastBuiltHandIdKey, UnbuiltTournamentSummariesProvider.BuiltSummariesCountKey, UnbuiltTournamentSummariesProvider.LastBuiltSummaryIdKey
                }));
                connection.ExecuteNonQuery("update key_value set value = (coalesce(nullif(value, ''), '0')::integer + 1)::text where key = @key",
                    new NpgsqlParameter("key", DatabaseService.ImportNumberKey));
                transaction.Commit();
            }

            Workflow.Get<PsdCache>()?.Clear();
            Workflow.Get<PlayersBaseStatsRepository>()?.LoadInBackground();
        }

        public static void AddToValue(string key, int count)
        {
            "update key_value set value = (coalesce(nullif(value, ''), '0')::integer + @count)::text where key = @key".ExecuteNonQuery(
                new NpgsqlParameter("count", count), new NpgsqlParameter("key", key));
        }

        private static NpgsqlParameter[] Parameters(DateTime minDatePlayed, params NpgsqlParameter[] more)
        {
            var parameters = new List<NpgsqlParameter>
            {
                new NpgsqlParameter("last_built", DatabaseService.GetIntValue(LastBuiltHandIdKey)),
                new NpgsqlParameter("import_nmb", DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)),
                new NpgsqlParameter("min_date", NpgsqlDbType.Timestamp) { Value = minDatePlayed == DateTime.MinValue ? (object)DBNull.Value : minDatePlayed },
            };
            parameters.AddRange(more);
            return parameters.ToArray();
        }
    }
}
