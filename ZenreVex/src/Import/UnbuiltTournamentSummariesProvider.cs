using System.Collections.Generic;
using System.Linq;
using Npgsql;
using ZenreVex.Database;
using ZenreVex.Import.Entities;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import
{
    /// <summary>
    /// The stored tournament summaries not built yet, told as UnbuiltHandsProvider tells hands:
    /// by the last summary id the build passed and the import number they were stored with.
    /// </summary>
    public class UnbuiltTournamentSummariesProvider
    {
        public const string SummariesCountKey = "tournament_summaries_count";
        public const string BuiltSummariesCountKey = "tournament_summaries_built_count";
        public const string LastBuiltSummaryIdKey = "max_imported_summary_id";

        private const string UnbuiltCondition = "id > @last_built and coalesce(last_import_nmb, 0) < @import_nmb";

        /// <summary>
        /// In the order they were stored. A summary stored without its data is read again from its
        /// text.
        /// </summary>
        public List<TournamentSummaryFromDb> GetUnbuiltSummaries()
        {
            return $"select id, data, summary from tournament_summaries where {UnbuiltCondition} order by id".ExecuteQuery(dr => new TournamentSummaryFromDb
            {
                Id = dr.GetInt32(0),
                Data = dr.IsDBNull(1) ? TournamentSummaryParseHelper.ParseOrCatch(dr.GetString(2)) : SaveTournamentSummaryCopyIn.FromBytes((byte[])dr[1]),
            }, Parameters()).Where(x => x.Data != null).ToList();
        }

        public bool HasAnyUnbuiltSummaries()
        {
            return $"select 1 from tournament_summaries where {UnbuiltCondition} limit 1".ExecuteScalar(Parameters()) != null;
        }

        public bool HasAnyBuiltSummary()
        {
            return DatabaseService.GetIntValue(BuiltSummariesCountKey) > 0;
        }

        /// <summary>
        /// Counts one more summary stored.
        /// </summary>
        public void IncrementSummariesCount()
        {
            UnbuiltHandsProvider.AddToValue(SummariesCountKey, 1);
        }

        private static NpgsqlParameter[] Parameters()
        {
            return new[]
            {
                new NpgsqlParameter("last_built", DatabaseService.GetIntValue(LastBuiltSummaryIdKey)),
                new NpgsqlParameter("import_nmb", DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)),
            };
        }
    }
}
