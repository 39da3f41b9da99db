/*
 * Tracks one worker's progress as its observer. It counts handled hands and hand errors, keeps
 * working, stopping and saving flags, and times the players-cache save. Start, stop and completion
 * notices go on to Controller with this observer as the argument, so Controller must be set before
 * the worker starts. SavingPlayersClock is restarted here but never created, so it must be
 * assigned before a cache save begins.
 */
using System.Diagnostics;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public class BuildStatsWorkerPararrelObserver :IBuildStatsWorkerObserver
    {
        public BuildStatsWorkerObserversController Controller { get; set; }

        public int HandsProcessedCount = 0;

        public bool IsWorking = false;
        public bool IsStopping = false;
        public bool IsSavingPlayers = false;

        public int ErrorsCount = 0;
        public Stopwatch SavingPlayersClock;
        
        public void OnItemHandled(Hand item)
        {
            HandsProcessedCount++;
        }

        public void OnPreviewStarted()
        {
            IsWorking = true;
        }

        public void OnStarted()
        {
            Controller.OnBswStarted(this);
        }

        public void OnPreviewStopped()
        {
            IsStopping = true;

            Controller.OnBswPreviewStop(this);
        }

        public void OnStopped()
        {
            // A stop that ends the run clears both flags before the controller is told.
            if (IsStopping)
                IsStopping = false;

            if (IsWorking)
                IsWorking = false;

            Controller.OnBswStopped(this);
        }

        public void OnCompleted()
        {
            IsWorking = false;
            IsStopping = false;

            Controller.OnBswCompleted(this);
        }

        public void OnPreviewSavePlayersCache()
        {
            IsSavingPlayers = true;
            // Restart zeroes and starts the clock, so each save is timed on its own.
            SavingPlayersClock.Restart();
        }

        public void OnPlayersCacheSaved()
        {
            IsSavingPlayers = false;

            SavingPlayersClock.Stop();

            // The save duration is logged in seconds, for example 2.5 for a save of 2500 ms.
            Logger.Main.WatchDouble("SavinglayersCacheParallelTime", SavingPlayersClock.Elapsed.TotalSeconds);
        }

        public void OnErrorInHand(Hand hand)
        {
            ErrorsCount++;
        }
    }
}
