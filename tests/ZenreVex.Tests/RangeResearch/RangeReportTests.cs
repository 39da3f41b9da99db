using System;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.Controls.CustomControls;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;
using ZenreVex.Tests.Import;

namespace ZenreVex.Tests.RangeResearch
{
    /// <summary>
    /// Range reports built on imported hands: the players a report finds, the stats it loads for
    /// them or calculates from the hands, saved and read back through the reports' service; and
    /// what a stopped build keeps.
    /// </summary>
    [Collection("Database")]
    public class RangeReportTests
    {
        private const int FilterId = 11;
        private const int TourneyTypeId = 2;

        private static readonly NicknameRoom Hero = Player("Hero");
        private static readonly NicknameRoom Villain1 = Player("Villain1");
        private static readonly NicknameRoom Villain2 = Player("Villain2");

        /// <summary>
        /// Hero opens a cash hand and a tournament hand, and gets a walk; Villain1 never puts money
        /// in, Villain2 calls once. The tournament hand's stats go to a tournament game type under
        /// the one of all games.
        /// </summary>
        private static ImportEnvironment Prepare()
        {
            var env = new ImportEnvironment(BuildStatsTests.OpenRaise(FilterId));
            ConfigGameTypes.I.GameTypes.Add(new GameTypeOption
            {
                Id = TourneyTypeId, ParentId = ImportEnvironment.GameTypeId, Name = "Tournaments",
                GameType = new GameType { IsHoldem = true, IsNoLimit = true, IsNoLimitOrPotLimit = true, IsTourney = true }
            });
            string file = env.Write("ps.txt", HandHistories.PokerStars(101) + HandHistories.PokerStarsWalk(102) + HandHistories.PokerStars(103, "777"));
            ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
            ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, null);
            new RangeResearchModule().Initialize();
            return env;
        }

        private static NicknameRoom Player(string nickname) => new NicknameRoom { Nickname = nickname, Room = Rooms.PokerStars };

        private static RangeReport NewReport() => new RangeReport { Id = IdHelper.GenerateUniqueId(), Name = "Report", GameTypeOptionId = ImportEnvironment.GameTypeId };

        private static (RangeReportResultData Data, RangeReportBuildObserver Observer) Build(RangeReport report, CancellationToken cancellationToken = default)
        {
            var observer = new RangeReportBuildObserver(3);
            RangeReportResultData data = new RangeReportBuilder(observer).BuildReportAsync(report, cancellationToken).Result;
            return (data, observer);
        }

        /// <summary>
        /// Saves the result as the report's view model does after a build.
        /// </summary>
        private static void Save(RangeReport report, RangeReportResultData data, RangeReportBuildObserver observer)
        {
            observer.OnSavingStarted();
            Workflow.Get<IRangeResearchDbService>().SaveReport(new RangeReportResult
            {
                Data = data,
                Header = new RangeReportResultHeader(report, data.PlayersFound, observer.PlayersProcessedWhileFinding, observer.LoadedPlayers, observer.HandsProcessed, DateTime.Now)
            });
            observer.OnSavingCompleted();
        }

        private static (int, int) CasesOpps(RangeReportResultData data) =>
            (data.Data.GetStatData(FilterId)?.Cases ?? 0, data.Data.GetStatData(FilterId)?.Opportunities ?? 0);

        [Fact]
        public void PlayersOfAnExpressionHaveTheirStatsLoadedSavedAndReadBackInAnyGameType()
        {
            using (Prepare())
            {
                RangeReport report = NewReport();
                report.Expression = new StatisticalExpression { Value = $"cases({FilterId}) > 0" };
                Assert.False(report.HitsAllPlayers());

                var (data, observer) = Build(report);
                Assert.Equal(new[] { Hero }, data.FoundPlayers);
                Assert.Equal((3, 1, 1), (observer.PlayersProcessedWhileFinding, observer.FoundPlayers, observer.LoadedPlayers));
                // The cash hand and the tournament hand, the latter counted in the subtype.
                Assert.Equal((2, 2), CasesOpps(data));
                Assert.True(observer.IsWorking);

                Save(report, data, observer);
                Assert.False(observer.IsWorking);

                var service = Workflow.Get<IRangeResearchDbService>();
                Assert.True(service.HasData(report.Id));
                RangeReportResultHeader header = service.GetReportHeader(report.Id);
                Assert.Equal((1, 3, 1), (header.PlayersFound, header.PlayersProcessed, header.PlayersLoaded));
                Assert.Equal(report.Expression.Value, header.Report.Expression.Value);
                Assert.Contains(service.GetAllReportHeaders(), x => x.Report.Id == report.Id);

                var loading = new LoadingObserver();
                RangeReportResultData stored = service.GetReportData(report.Id, ImportEnvironment.GameTypeId, loading);
                Assert.Equal(new[] { Hero }, stored.FoundPlayers);
                Assert.Equal((2, 2), CasesOpps(stored));
                Assert.Equal(0, loading.Loaded);

                // In the tournament game type the players' data is read anew: only the tournament hand.
                RangeReportResultData tourney = service.GetReportData(report.Id, TourneyTypeId, loading);
                Assert.Equal((1, 1), CasesOpps(tourney));
                Assert.Equal(1, loading.Loaded);

                // A new popup in the header keeps the data; clearing drops the data, keeps the header.
                header.Report.CustomPopup = new Popup();
                service.SaveReportHeader(header);
                Assert.True(service.GetReportHeader(report.Id).Report.IsCustomPopupReport);
                Assert.Equal((2, 2), CasesOpps(service.GetReportData(report.Id, ImportEnvironment.GameTypeId, null)));
                service.ClearReportsData();
                Assert.False(service.HasData(report.Id));
                Assert.Null(service.GetReportData(report.Id, ImportEnvironment.GameTypeId, null));
                Assert.NotNull(service.GetReportHeader(report.Id));
            }
        }

        [Fact]
        public void CustomFilterIsCalculatedFromTheHandsOfThePlayersFound()
        {
            using (Prepare())
            {
                RangeReport report = NewReport();
                report.CustomFilter = BuildStatsTests.OpenRaise(FilterId);
                Assert.True(report.HitsAllPlayers());

                var (data, observer) = Build(report);
                Assert.Equal(3, data.PlayersFound);
                Assert.Equal(3, observer.HandsProcessed);
                // Hero opened twice; each villain could open once, in the walk.
                Assert.Equal((2, 4), CasesOpps(data));

                report.IsFish = true;
                Assert.Equal((2, 4), CasesOpps(Build(report).Data));
                report.IsFish = false;
                report.IsReg = true;
                Assert.Empty(Build(report).Data.FoundPlayers);
                report.IsReg = false;

                report.BaseStatsRange = new BaseStatsRange { Vpip = new ZenreVex.Common.Range(0, 10) };
                Assert.Equal(new[] { Villain1 }, Build(report).Data.FoundPlayers);
                Assert.Equal((0, 1), CasesOpps(Build(report).Data));
                report.BaseStatsRange = new BaseStatsRange { Hands = new ZenreVex.Common.Range(0, double.PositiveInfinity) };
                Assert.True(report.HitsAllPlayers());

                var marker = new ColorMarker();
                Workflow.Get<IColorMarkersProvider>().SetMarker(Villain2, marker);
                report.ColorMarkerId = marker.Id;
                Assert.Equal(new[] { Villain2 }, Build(report).Data.FoundPlayers);
                report.ColorMarkerId = Guid.Empty;

                report.Room = Rooms.Winamax;
                var (none, noneObserver) = Build(report);
                Assert.Empty(none.FoundPlayers);
                Assert.Equal((0, 0), CasesOpps(none));
                Assert.Equal(3, noneObserver.PlayersProcessedWhileFinding);

                // The report is an entity of the user's, kept in the Config folder.
                report.SaveEntity();
                RangeReport saved = new Repository<RangeReport>().GetById(report.Id);
                Assert.Equal((Rooms?)Rooms.Winamax, saved.Room);
                Assert.Equal(FilterId, saved.StatsToCalculate.Single().Id);
            }
        }

        [Fact]
        public void StoppedBuildKeepsThePlayersFoundAndNoOldResult()
        {
            using (Prepare())
            {
                var service = Workflow.Get<IRangeResearchDbService>();
                RangeReport report = NewReport();
                var (old, oldObserver) = Build(report);
                Save(report, old, oldObserver);
                Assert.Equal(3, service.GetReportData(report.Id, ImportEnvironment.GameTypeId, null).PlayersFound);

                // Stop pressed once the players are found, as their data starts loading.
                var stop = new CancellationTokenSource();
                var observer = new RangeReportBuildObserver(3);
                // Working from the build's start, so Stop is offered before the search begins.
                Assert.True(observer.IsWorking);
                observer.OperationChanged += () =>
                {
                    if (observer.CurrentOperationDescription == Properties.RangeResearch.LoadingPlayersData)
                        stop.Cancel();
                };
                RangeReportResultData data = new RangeReportBuilder(observer).BuildReport(report, stop.Token);

                // The old result was deleted before the build; the new one has the players only.
                Assert.False(service.HasData(report.Id));
                Assert.Equal(new[] { Hero, Villain1, Villain2 }.OrderBy(x => x.Nickname), data.FoundPlayers.OrderBy(x => x.Nickname));
                Assert.Equal(0, observer.LoadedPlayers);
                Assert.Null(data.Data.GetStatData(FilterId));

                Save(report, data, observer);
                Assert.False(observer.IsWorking);
                RangeReportResultHeader header = service.GetReportHeader(report.Id);
                Assert.Equal((3, 0), (header.PlayersFound, header.PlayersLoaded));
                Assert.Equal(3, service.GetReportData(report.Id, ImportEnvironment.GameTypeId, null).PlayersFound);

                // Stopped before the search, nothing is found or calculated.
                report.CustomFilter = BuildStatsTests.OpenRaise(FilterId);
                var (nothing, nothingObserver) = Build(report, new CancellationToken(true));
                Assert.Empty(nothing.FoundPlayers);
                Assert.Equal((0, 0), CasesOpps(nothing));
                Assert.Equal(0, nothingObserver.HandsProcessed);
            }
        }

        /// <summary>
        /// A result opens in the report's popup with the found players' stats of the game type
        /// shown: a custom postflop filter as its one stat, on a page of its diagram; a custom
        /// popup as it is.
        /// </summary>
        [Fact]
        public void ResultOpensInTheReportsPopup()
        {
            RangeReport report = NewReport();
            report.CustomFilter = new Filter { Id = 12, Name = "Flop bet", Streets = { new StreetFilterOptions { Street = Streets.Flop } } };
            var data = new RangeReportResultData { Data = new GameTypeStatData() };
            var result = new RangeReportResultViewModel(new RangeReportResult { Header = new RangeReportResultHeader { Report = report }, Data = data });

            StatisticsViewContext context = result.GetPopupContext();
            Assert.True(context.IsRangeResearchReport && context.IsRangeResearchSingleStatReport && !context.IsMainPopup);
            Assert.Same(report, context.RangeReseachReport);
            Assert.Same(report.CustomFilter, context.RangeResearchReportCustomFilter);
            StatPage page = context.PopupProfile.Popup.StatPages.Single();
            Assert.Equal("Flop bet", page.Title);
            Assert.Equal(12, context.PopupProfile.Popup.GetAllCells().Select(x => x.Content).OfType<PostflopDiagramCellContent>().Single().FilterId);

            StatisticsViewData viewData = result.GetPopupData();
            Assert.Same(data.Data, viewData.GameTypeStatData);
            Assert.Same(result.GameType, viewData.GameTypeOption);
            Assert.Equal(("Report", viewData.Player), (viewData.Nickname, viewData.Psd.Player));

            report.CustomFilter = null;
            report.CustomPopup = new Popup(new StatPage());
            context = result.GetPopupContext();
            Assert.Same(report.CustomPopup, context.PopupProfile.Popup);
            Assert.True(context.IsMainPopup && !context.IsRangeResearchSingleStatReport);
        }

        private sealed class LoadingObserver : IReportLoadingObserver
        {
            public int Loaded;

            public void OnPlayerDataLoaded() => Loaded++;
        }
    }
}
