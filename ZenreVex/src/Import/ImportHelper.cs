using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import
{
    /// <summary>
    /// The manual import: hands are first stored as they are (light import, from files or from
    /// another tracker's hands), leaving their stats to the build that follows.
    /// </summary>
    public static class ImportHelper
    {
        /// <summary>
        /// Stores the hands of the files not stored yet and the tournament summaries among them,
        /// leaving hands played before minDatePlayed (DateTime.MinValue for all). A file imported
        /// before and not changed since is passed over; one read whole is recorded as imported.
        /// </summary>
        public static void ImportLightFromFiles(IEnumerable<string> files, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var import = new LightImport(minDatePlayed, observer))
            {
                foreach (string file in files)
                {
                    if (cancellationToken.IsCancellationRequested || ApplicationHelper.IsShuttingDown)
                        break;

                    try
                    {
                        if (!ImportedFilesService.IsFileImportedOrCatch(file, true))
                        {
                            if (TournamentSummaryParseHelper.IsTournamentSummary(file.GetJustFileName()))
                                import.WriteSummary(HandsFromFilesProvider.ReadFile(file));
                            else
                                foreach (HandLightParseResult hand in HandsFromFilesProvider.GetHandsLightFromFile(file))
                                    import.Write(hand);

                            if (minDatePlayed == DateTime.MinValue)
                                ImportedFilesService.MarkFileAsImported(file);
                        }
                    }
                    catch (IOException e)
                    {
                        LogSessions.Import.LogExceptionUnique("in ImportHelper.ImportLightFromFiles", e);
                    }

                    observer?.OnFileImported();
                }
            }

            OnFinished(observer, cancellationToken);
        }

        /// <summary>
        /// Stores the hands, given as their texts, not stored yet.
        /// </summary>
        public static void ImportLightFromHh(IEnumerable<string> hhs, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var import = new LightImport(minDatePlayed, observer))
            {
                foreach (string hh in hhs)
                {
                    if (cancellationToken.IsCancellationRequested || ApplicationHelper.IsShuttingDown)
                        break;

                    HandLightParseResult hand = ParseLightHelper.ParseLightOrCatch(hh);
                    if (hand != null)
                        import.Write(hand);
                }
            }

            OnFinished(observer, cancellationToken);
        }

        private static void OnFinished(LightImportObserver observer, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                observer?.OnStopped();
            else
                observer?.OnCompleted();
        }

        /// <summary>
        /// Builds the stats of the hands on as many workers as there are processors (at most
        /// four); a cancel stops them after their current hand. The players' base stats are
        /// counted too. What was built is saved, and the hands marked built, whether the build
        /// completed or stopped. The players' statistics are marked inconsistent with the hands
        /// while the build runs, and all hands consistent with them once it completes.
        /// </summary>
        public static void BuildStats(IEnumerable<HandHistoryFromDb> unbuiltHands, CancellationToken cancellationToken, BuildStatsWorkerObserver observer)
        {
            var statsHelper = new BuildStatsHelper(Workflow.Get<PsdCache>());
            var baseStats = Workflow.Get<PlayersBaseStatsRepository>();
            baseStats.WaitLoadingPlayers();
            DatabaseService.IsPlayersPdiConsistent = false;

            var progress = new BuildStatsProgress();
            var controller = new BuildStatsWorkerObserversController(observer);
            IEnumerator<Hand> hands = ToHands(unbuiltHands, baseStats).GetEnumerator();
            List<BuildStatsWorker> workers = Enumerable.Range(0, Math.Max(1, Math.Min(4, Environment.ProcessorCount)))
                .Select(_ => new BuildStatsWorker(hands, statsHelper, progress, observer) { EnumerationWorkerObserver = controller.CreateObserver() })
                .ToList();

            using (cancellationToken.Register(() => workers.ForEach(x => x.Stop())))
                Task.WaitAll(workers.Select(x => Task.Run(x.Start)).ToArray());

            workers[0].Save();
            baseStats.FlushChanges();
            Workflow.Get<TournamentInfoRepository>()?.Save();
            DatabaseService.IsPlayersPdiConsistent = true;
            if (!cancellationToken.IsCancellationRequested)
                DatabaseService.IsHandHistoryConstistent = true;
        }

        /// <summary>
        /// The stored hands as built hands, counted in the players' base stats and their heroes
        /// learnt as they are read; a hand that can't be read is logged and passed over.
        /// </summary>
        private static IEnumerable<Hand> ToHands(IEnumerable<HandHistoryFromDb> hands, PlayersBaseStatsRepository baseStats)
        {
            foreach (HandHistoryFromDb stored in hands)
            {
                Hand hand = null;
                try
                {
                    hand = Hand.FromHandHistory(stored.Hh, null, null, stored.Room, false);
                }
                catch (Exception e) when (e is HandParsingException || e is HandProcessingException)
                {
                    LogSessions.Import.LogExceptionUnique("in ImportHelper.BuildStats", e);
                }

                if (hand == null)
                    continue;

                hand.IdInDatabase = stored.HhDatabaseId;
                ConfigHeronames.I.LearnHero(hand);
                foreach (PlayerBaseStatsData player in ParseLightHelper.GetBaseStatsData(hand))
                    baseStats.UpdateBaseStats(player, hand.Room);
                yield return hand;
            }
        }

        /// <summary>
        /// One light import: its hands go into one COPY, its summaries into another, and the
        /// dates of the hands stored widen the database's range of dates when it ends. Storing
        /// hands marks the hand histories as not all built.
        /// </summary>
        private sealed class LightImport : IDisposable
        {
            private readonly DateTime _minDatePlayed;
            private readonly LightImportObserver _observer;
            private readonly SaveHandLightServiceCopyIn _hands = new SaveHandLightServiceCopyIn(0);
            private readonly CheckDuplicates _duplicates = Workflow.Get<CheckDuplicates>();
            private DateTime _minDate = DateTime.MaxValue;
            private DateTime _maxDate = DateTime.MinValue;

            public LightImport(DateTime minDatePlayed, LightImportObserver observer)
            {
                _minDatePlayed = minDatePlayed;
                _observer = observer;
            }

            public void Write(HandLightParseResult hand)
            {
                if (hand.DatePlayed < _minDatePlayed || _duplicates.IsDuplicate(hand.GameNumber, hand.Room))
                    return;

                if (_hands.WrittenCount == 0)
                    DatabaseService.IsHandHistoryConstistent = false;
                _hands.Write(hand);
                if (hand.DatePlayed.HasValue)
                {
                    _minDate = hand.DatePlayed.Value < _minDate ? hand.DatePlayed.Value : _minDate;
                    _maxDate = hand.DatePlayed.Value > _maxDate ? hand.DatePlayed.Value : _maxDate;
                }
                _observer?.OnHandImported();
            }

            public void WriteSummary(string text)
            {
                TournamentSummaryParseData data = TournamentSummaryParseHelper.ParseOrCatch(text);
                if (data == null || new TournamentSummaryDuplicatesService().IsImported(data.TournamentId, data.Room))
                    return;

                using (var copyIn = new SaveTournamentSummaryCopyIn(0))
                    copyIn.Write(new TournamentSummarySaveData(data, text));
                Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount();
                _observer?.OnSummaryImported();
            }

            public void Dispose()
            {
                _hands.Dispose();
                if (_maxDate != DateTime.MinValue && DatabaseService.MaxDatePlayed < _maxDate)
                    DatabaseService.MaxDatePlayed = _maxDate;
                if (_minDate != DateTime.MaxValue && DatabaseService.MinDatePlayed > _minDate)
                    DatabaseService.MinDatePlayed = _minDate;
            }
        }
    }
}
