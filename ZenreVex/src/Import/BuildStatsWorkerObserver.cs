using System;
using System.Threading;
using ZenreVex.Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// The progress of a stats build: hands built of those to build, and the tournament summaries
    /// built after them.
    /// </summary>
    public class BuildStatsWorkerObserver : ProgressObserver, IDisposable
    {
        private int _handsProcessedCount;
        private int _tournamentSummariesBuilt;

        public BuildStatsWorkerObserver(int handsCountToImport)
        {
            HandsCountToImport = handsCountToImport;
        }

        /// <summary>
        /// Raised once, when the first hand is built.
        /// </summary>
        public event Action FirstItemHandled = delegate { };

        public int HandsCountToImport { get; set; }

        public int HandsProcessedCount => _handsProcessedCount;

        public int TournamentSummariesBuilt => _tournamentSummariesBuilt;

        /// <summary>
        /// Hands built per second.
        /// </summary>
        public double Speed => ElapsedTime.TotalSeconds > 0 ? HandsProcessedCount / ElapsedTime.TotalSeconds : 0;

        public override double Progress => HandsCountToImport > 0 ? Math.Min(1, (double)HandsProcessedCount / HandsCountToImport) : 0;

        public override string ProgressDetails => $"{HandsProcessedCount}/{HandsCountToImport} {Properties.MainWindow.Hands}";

        public void OnHandHandled()
        {
            if (Interlocked.Increment(ref _handsProcessedCount) == 1)
                FirstItemHandled();
        }

        public void OnTournamentSummaryBuilt()
        {
            Interlocked.Increment(ref _tournamentSummariesBuilt);
        }

        void IDisposable.Dispose()
        {
            FirstItemHandled = delegate { };
        }
    }
}
