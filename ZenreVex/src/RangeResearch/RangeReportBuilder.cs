/*
 * Builds a range report's result: it deletes the stored results for the report, checks the game
 * type, collects the matching players, then fills Data one of three ways. Custom reports with
 * stats calculate them from hands. Custom reports without stats get empty data. Other reports load
 * stored data for the found players. Each call replaces the shared resultData field.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuilder
    {
        private readonly IRangeReportBuildObserver observer;
        private RangeReportResultData resultData;

        public async Task<RangeReportResultData> BuildReportAsync(RangeReport report, CancellationToken cancellationToken)
        {
            // Runs the synchronous build on a task. The token goes only to BuildReport, so
            // cancellation is checked inside the build.
            return await Task.Factory.StartNew(() => BuildReport(report, cancellationToken));
        }

        public RangeReportResultData BuildReport(RangeReport report, CancellationToken cancellationToken)
        {
            if(report == null)
                throw new ArgumentNullException(nameof(report));

            // The deletion happens before the game type check, so stored results are gone even
            // when the check returns early.
            Workflow.Get<IRangeResearchDbService>().DeleteReport(report.Id);

            resultData = new RangeReportResultData();

            if (ConfigGameTypes.I.FindGameType(report.GameTypeOptionId) == null)
            {
                LogSessions.RangeResearch.LogErrorUnqiue($"GameTypeOption not found in RangeReportBuilder.BuildReport");
                // The caller gets an empty result with no players.
                return resultData;
            }

            observer?.OnFindingPlayersStarted();
            foreach (NicknameRoom player in RangeReportBuildHelper.FindPlayers(report, cancellationToken, observer).EnumerateCatch(LogSessions.RangeResearch))
            {
                // After cancellation the loop still drains the enumeration but adds no more
                // players.
                if(cancellationToken.IsCancellationRequested)
                    continue;

                resultData.FoundPlayers.Add(player);
            }
            observer?.OnFindingPlayersCompleted();

            if (report.HasStatsToCalculate)
            {
                // When the report hits all players, true and a null player set are passed instead
                // of the found players.
                resultData.Data = RangeReportBuildHelper.CalculateStats(report.StatsToCalculate.ToList(), report.HitsAllPlayers(), report.HitsAllPlayers() ? null : resultData.FoundPlayers.ToHashSet(), observer, ConfigGameTypes.I.GetGameTypeOrThrow(report.GameTypeOptionId), cancellationToken);
            }
            else if(report.IsCustomFilterReport || report.IsCustomPopupReport)
            {
                // Just create empty. We will need this in case last player has no stat
                resultData.Data = new GameTypeStatData();

                LogSessions.RangeResearch.LogWarning("Trying to build range research report for custom popup without any stat in it.");
            }
            else
            {
                observer?.OnLoadingDataStarted();
                resultData.Data = new RangeResearchDbServiceOnlyPlayers().GetReportData(resultData.FoundPlayers, observer, report.GameTypeOptionId, cancellationToken);
                observer?.OnLoadingDataCompleted();
            }

            return resultData;
        }
    }
}
