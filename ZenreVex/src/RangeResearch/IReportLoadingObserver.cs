/*
 * Passed to report loading and notified each time one player's data has loaded.
 */
namespace ZenreVex.RangeResearch
{
    public interface IReportLoadingObserver
    {
        void OnPlayerDataLoaded();
    }
}
