/*
 * Each worker gets its own observer from CreateObserver, and that observer reports back here.
 * Starts and finishes are counted with Interlocked, so workers on different threads can report at
 * the same time. Only a single start and a single end are forwarded to the build's observer.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace ZenreVex.Import
{
    /// <summary>
    /// Joins the observers of the workers of one build into the build's observer: it starts with
    /// the first worker and ends, stopped if any worker was stopped, with the last.
    /// </summary>
    public class BuildStatsWorkerObserversController
    {
        private readonly BuildStatsWorkerObserver _observer;
        private readonly List<BuildStatsWorkerPararrelObserver> _observers = new List<BuildStatsWorkerPararrelObserver>();
        private int _startedCount;
        private int _finishedCount;
        private bool _isStopped;

        public BuildStatsWorkerObserversController(BuildStatsWorkerObserver observer)
        {
            _observer = observer;
        }

        public IReadOnlyList<BuildStatsWorkerPararrelObserver> Observers => _observers;

        /// <summary>
        /// Sums the errors of all worker observers as they stand at the moment of the call.
        /// </summary>
        public int ErrorsCount => _observers.Sum(x => x.ErrorsCount);

        /// <summary>
        /// The observer of one more worker.
        /// </summary>
        public BuildStatsWorkerPararrelObserver CreateObserver()
        {
            var observer = new BuildStatsWorkerPararrelObserver { Controller = this, SavingPlayersClock = new Stopwatch() };
            _observers.Add(observer);
            return observer;
        }

        public void OnBswStarted(BuildStatsWorkerPararrelObserver observer)
        {
            // Only the first worker to start, on whatever thread it runs, triggers OnStarted.
            if (Interlocked.Increment(ref _startedCount) == 1)
                _observer?.OnStarted();
        }

        public void OnBswPreviewStop(BuildStatsWorkerPararrelObserver observer)
        {
            // A preview stop marks the build as stopped without counting a finish.
            _isStopped = true;
        }

        public void OnBswStopped(BuildStatsWorkerPararrelObserver observer)
        {
            _isStopped = true;
            OnFinished();
        }

        public void OnBswCompleted(BuildStatsWorkerPararrelObserver observer)
        {
            OnFinished();
        }

        private void OnFinished()
        {
            // The end is reported when the finish count reaches the number of observers created so
            // far, so every CreateObserver call must come before any worker finishes. Example:
            // with three observers, where two complete and one stops, the third finish calls
            // OnStopped.
            if (Interlocked.Increment(ref _finishedCount) != _observers.Count || _observer == null)
                return;

            if (_isStopped)
                _observer.OnStopped();
            else
                _observer.OnCompleted();
        }
    }
}
