using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Hears a worker's lifecycle: the preview events come before the worker changes state, the
    /// others after.
    /// </summary>
    public interface IWorkerObserver
    {
        void OnPreviewStarted();

        void OnStarted();

        void OnPreviewStopped();

        void OnStopped();

        void OnCompleted();
    }

    /// <summary>
    /// Also hears each item an enumeration worker has handled.
    /// </summary>
    public interface IEnumerationWorkerObserver<T> : IWorkerObserver
    {
        void OnItemHandled(T item);
    }

    /// <summary>
    /// Hears a stats-building worker: its hands, the hands that failed and the saving of the
    /// players' statistics it built.
    /// </summary>
    public interface IBuildStatsWorkerObserver : IEnumerationWorkerObserver<Hand>
    {
        void OnPreviewSavePlayersCache();

        void OnPlayersCacheSaved();

        void OnErrorInHand(Hand hand);
    }
}
