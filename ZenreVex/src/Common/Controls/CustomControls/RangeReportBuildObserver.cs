/*
 * Tracks a range report build through four phases, and Progress and ProgressDetails report on
 * whichever phase is current. Each phase begins with an On...Started call that sets the phase and
 * its description. Workers raise the counters through the other notifications with Interlocked, so
 * several threads may report at once, while the getters read the plain fields. The Completed calls
 * only announce a change, and the next Started call switches phase. The counters are never reset,
 * so one observer serves one build.
 */
using System;
using System.Threading;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// The progress of a range report's build as its progress view shows it: players looked
    /// through of all the players (playersCount), then players whose data is loaded of those found,
    /// or hands gone through of all the hands; it works from its creation, as the build begins (so
    /// Stop is offered and Build is not at once), until the result is saved.
    /// </summary>
    public class RangeReportBuildObserver : ProgressObserver, IRangeReportBuildObserver
    {
        private readonly int _playersCount;
        private int _playersProcessedWhileFinding;
        private int _foundPlayers;
        private int _loadedPlayers;
        /// <summary>
        /// Written only through HandsToProcess; the denominator of the stats phase.
        /// </summary>
        private int _handsToProcess;
        private int _cases;
        private int _opps;
        /// <summary>
        /// Starts at FindingPlayers, the enum's default, before any Started call.
        /// </summary>
        private Phase _phase;

        private enum Phase
        {
            FindingPlayers,
            LoadingData,
            CalculatingStats,
            Saving
        }

        public RangeReportBuildObserver(int playersCount)
        {
            _playersCount = playersCount;
            // Marks the build as begun as soon as the observer exists, before the first phase is
            // announced.
            OnPreviewStarted();
        }

        public int PlayersProcessedWhileFinding => _playersProcessedWhileFinding;

        public int FoundPlayers => _foundPlayers;

        public int LoadedPlayers => _loadedPlayers;

        public int HandsToProcess
        {
            set => _handsToProcess = value;
        }

        public int HandsProcessed { get; set; }

        public override double Progress
        {
            get
            {
                // Each phase divides its own counters: 250 of 1000 players gives 0.25 while
                // finding, 30 of 60 loaded players gives 0.5 while loading.
                switch (_phase)
                {
                    case Phase.FindingPlayers:
                        return Share(PlayersProcessedWhileFinding, _playersCount);
                    case Phase.LoadingData:
                        return Share(LoadedPlayers, FoundPlayers);
                    case Phase.CalculatingStats:
                        return Share(HandsProcessed, _handsToProcess);
                    default:
                        // Saving has no measure, so it reports full progress.
                        return 1;
                }
            }
        }

        public override string ProgressDetails
        {
            get
            {
                switch (_phase)
                {
                    case Phase.FindingPlayers:
                        // Found comes before processed: "12/250" means 12 players found among 250
                        // checked.
                        return $"{FoundPlayers}/{PlayersProcessedWhileFinding} {Properties.RangeResearch.PlayersFound}";
                    case Phase.LoadingData:
                        return $"{LoadedPlayers}/{FoundPlayers} {Properties.RangeResearch.PlayersLoaded}";
                    case Phase.CalculatingStats:
                        // Cases and opps are running totals over every OnStatCaseOppsFound call.
                        return $"{HandsProcessed}/{_handsToProcess} {Properties.RangeResearch.HandsProcessed}, {Properties.RangeResearch.CasesOpps} {_cases}/{_opps}";
                    default:
                        return string.Empty;
                }
            }
        }

        public void OnFindingPlayersStarted()
        {
            SetPhase(Phase.FindingPlayers, Properties.RangeResearch.FindingPlayers);
            // OnStarted follows SetPhase, so the phase and description are in place when the start
            // is announced.
            OnStarted();
        }

        public void OnFindingPlayersCompleted()
        {
            OnOperationChanged();
        }

        public void OnFindingPlayerProcessed()
        {
            // Interlocked, since several workers can report players at the same time.
            Interlocked.Increment(ref _playersProcessedWhileFinding);
        }

        public void OnPlayerFound()
        {
            Interlocked.Increment(ref _foundPlayers);
        }

        public void OnLoadingDataStarted()
        {
            SetPhase(Phase.LoadingData, Properties.RangeResearch.LoadingPlayersData);
        }

        public void OnPlayersDataLoaded()
        {
            Interlocked.Increment(ref _loadedPlayers);
        }

        public void OnLoadingDataCompleted()
        {
            OnOperationChanged();
        }

        public void OnCalculatingStatsStarted()
        {
            SetPhase(Phase.CalculatingStats, Properties.RangeResearch.CalculatingStats);
        }

        public void OnCalculatingStatsCompleted()
        {
            OnOperationChanged();
        }

        public void OnStatCaseOppsFound(int cases, int opps)
        {
            // The two sums are updated separately, so a reader can see one added before the other.
            Interlocked.Add(ref _cases, cases);
            Interlocked.Add(ref _opps, opps);
        }

        public void OnSavingStarted()
        {
            SetPhase(Phase.Saving, Properties.RangeResearch.Saving);
            // The save has no counts, so it is shown as an operation without progress.
            PerformingProgresslessOperation = true;
        }

        /// <summary>
        /// The build's last step: the observer stops working.
        /// </summary>
        public void OnSavingCompleted()
        {
            // Progressless is cleared before completing, and the change notice comes last, after
            // the completed state is set.
            PerformingProgresslessOperation = false;
            OnCompleted();
            OnOperationChanged();
        }

        private void SetPhase(Phase phase, string description)
        {
            _phase = phase;
            CurrentOperationDescription = description;
            OnOperationChanged();
        }

        /// <summary>
        /// Capped at 1, and 0 for an empty total: Share(5, 0) is 0, Share(120, 100) is 1.
        /// </summary>
        private static double Share(int done, int total) => total > 0 ? Math.Min(1, (double)done / total) : 0;
    }
}
