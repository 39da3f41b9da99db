using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Database;
using ZenreVex.Import.Entities;
using ZenreVex.Import.Helpers;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// Builds stored tournament summaries into the players' statistics and the tournaments'
    /// records.
    /// </summary>
    public static class TournamentSummariesImportHelper
    {
        /// <summary>
        /// Builds one summary just stored (by the auto import) and saves what it changed.
        /// </summary>
        public static void ImportSingleSummary(TournamentSummaryParseData data, bool markPsdAsChangedByAutoImport)
        {
            var statsHelper = new BuildStatsHelper(Workflow.Get<PsdCache>());
            new TournamentSummaryBuildHelper(statsHelper, Workflow.Get<TournamentInfoRepository>()).BuildTournamentSummaryOrCatch(data, markPsdAsChangedByAutoImport);
            statsHelper.SaveProgress();
            Workflow.Get<TournamentInfoRepository>().Save();
            UnbuiltHandsProvider.AddToValue(UnbuiltTournamentSummariesProvider.BuiltSummariesCountKey, 1);
        }

        /// <summary>
        /// Builds the summaries in their order until cancelled, then saves what they changed and
        /// marks the ones built.
        /// </summary>
        public static void ImportSummaries(IEnumerable<TournamentSummaryFromDb> summaries, CancellationToken cancellationToken, BuildStatsWorkerObserver observer)
        {
            var statsHelper = new BuildStatsHelper(Workflow.Get<PsdCache>());
            var buildHelper = new TournamentSummaryBuildHelper(statsHelper, Workflow.Get<TournamentInfoRepository>());
            int built = 0;
            int lastId = 0;
            foreach (TournamentSummaryFromDb summary in summaries)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                buildHelper.BuildTournamentSummaryOrCatch(summary.Data);
                built++;
                lastId = System.Math.Max(lastId, summary.Id);
                observer?.OnTournamentSummaryBuilt();
            }

            statsHelper.SaveProgress();
            Workflow.Get<TournamentInfoRepository>().Save();
            UnbuiltHandsProvider.AddToValue(UnbuiltTournamentSummariesProvider.BuiltSummariesCountKey, built);
            if (lastId > DatabaseService.GetIntValue(UnbuiltTournamentSummariesProvider.LastBuiltSummaryIdKey))
                DatabaseService.SetValue(UnbuiltTournamentSummariesProvider.LastBuiltSummaryIdKey, lastId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
