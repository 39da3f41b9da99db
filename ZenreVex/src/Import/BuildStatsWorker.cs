using System;
using System.Collections.Generic;
using System.Threading;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Builds the stats of the hands it takes from the enumerator it shares with the other
    /// workers of a build; every SaveEvery hands handled by all of them, the statistics built so
    /// far are saved with the build's progress.
    /// </summary>
    public class BuildStatsWorker : EnumerationWorker<Hand>
    {
        public const int SaveEvery = 5000;

        private readonly BuildStatsHelper _statsHelper;
        private readonly BuildStatsProgress _progress;
        private readonly BuildStatsWorkerObserver _observer;

        public BuildStatsWorker(IEnumerator<Hand> enumerator, BuildStatsHelper statsHelper, BuildStatsProgress progress, BuildStatsWorkerObserver observer)
            : base(enumerator)
        {
            _statsHelper = statsHelper;
            _progress = progress;
            _observer = observer;
        }

        private IBuildStatsWorkerObserver BuildStatsObserver => EnumerationWorkerObserver as IBuildStatsWorkerObserver;

        public override void Handle(Hand hand)
        {
            try
            {
                _statsHelper.HandleHand(hand, false);
            }
            catch (Exception e)
            {
                LogSessions.Import.LogExceptionUnique("in BuildStatsWorker.Handle", new HandProcessingException("in BuildStatsWorker.Handle", hand.HH, e));
                BuildStatsObserver?.OnErrorInHand(hand);
            }

            _observer?.OnHandHandled();
            if (_progress.OnHandBuilt(hand) % SaveEvery == 0)
                Save();
        }

        /// <summary>
        /// Saves the statistics built so far and marks the hands built.
        /// </summary>
        public void Save()
        {
            BuildStatsObserver?.OnPreviewSavePlayersCache();
            _progress.Save(_statsHelper);
            BuildStatsObserver?.OnPlayersCacheSaved();
        }
    }

    /// <summary>
    /// What the workers of one build have built and not yet marked built in the database.
    /// </summary>
    public class BuildStatsProgress
    {
        private readonly object _sync = new object();
        private int _handled;
        private int _unsaved;
        private int _lastHandId;

        /// <summary>
        /// Returns how many hands the build has handled.
        /// </summary>
        public int OnHandBuilt(Hand hand)
        {
            lock (_sync)
            {
                _unsaved++;
                _lastHandId = Math.Max(_lastHandId, hand.IdInDatabase ?? 0);
                return ++_handled;
            }
        }

        public void Save(BuildStatsHelper statsHelper)
        {
            lock (_sync)
            {
                statsHelper.SaveProgress();
                UnbuiltHandsProvider.OnHandsBuilt(_unsaved, _lastHandId);
                _unsaved = 0;
            }
        }
    }
}
