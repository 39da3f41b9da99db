/*
 * Callbacks for the progress of a range report build. Started and completed pairs cover finding
 * players, loading data, calculating stats and saving. Per-player notices and case and opportunity
 * counts are reported too. HandsToProcess is write-only, while HandsProcessed can be both written
 * and read back.
 */
namespace ZenreVex.RangeResearch
{
    public interface IRangeReportBuildObserver
    {
        void OnFindingPlayersStarted();

        void OnFindingPlayersCompleted();

        void OnFindingPlayerProcessed();

        void OnPlayerFound();

        void OnSavingStarted();

        void OnSavingCompleted();

        void OnLoadingDataStarted();

        void OnPlayersDataLoaded();

        void OnLoadingDataCompleted();

        void OnCalculatingStatsStarted();

        void OnCalculatingStatsCompleted();

        void OnStatCaseOppsFound(int cases, int opps);

        int HandsToProcess { set; }

        int HandsProcessed { get; set; }
    }
}
