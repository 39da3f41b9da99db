/*
 * Hands from HandHistories are written to a file, imported light (stored unbuilt), then built with
 * ImportHelper.BuildStats. The tests then read filter stats, database rows, base stats, report
 * rows and postflop diagram cells. The order matters: import, then build, then read;
 * ClearAllStatistics undoes the build. OpenRaise is shared with TableStatsTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Tests.Config;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// The stats built over the stored hands: a filter's cases and opportunities and the
    /// players' base stats; clearing empties them and makes every hand unbuilt again.
    /// </summary>
    [Collection("Database")]
    public class BuildStatsTests
    {
        /// <summary>
        /// Raises when nobody has raised before him.
        /// </summary>
        internal static Filter OpenRaise(int id) => new Filter
        {
            Id = id,
            Name = "Open raise " + id,
            Streets = new List<StreetFilterOptions>
            {
                new StreetFilterOptions { Street = Streets.Preflop, ActionRows = new List<ActionRow> { new ActionRow { Actions = new List<ActionInFilter> { new ActionInFilter(ActionTypes.Raise, true) } } } }
            }
        };

        [Fact]
        public void StatsReflectTheHandsAndClearEmptiesThem()
        {
            using (var env = new ImportEnvironment(OpenRaise(11)))
            {
                // One file holds two hands; the blank lines that end each history separate them.
                string file = env.Write("ps.txt", HandHistories.PokerStars(101) + HandHistories.PokerStarsWalk(102));
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
                var unbuilt = new UnbuiltHandsProvider();
                // The light import stores both hands without stats, so both count as unbuilt.
                Assert.Equal(2, unbuilt.GetUnbuiltHandsCount());

                // The room's hero name is removed before the build, so the name asserted
                // afterwards must come from the build itself.
                ConfigHeronames.I.Heronames.Remove(Rooms.PokerStars);
                var observer = new BuildStatsWorkerObserver(2);
                // The preview is started before the build; after the build the observer has
                // processed both hands and is no longer working.
                observer.OnPreviewStarted();
                ImportHelper.BuildStats(unbuilt.GetUnbuiltHands(), CancellationToken.None, observer);

                Assert.Equal(2, observer.HandsProcessedCount);
                // The reports window opened from the main menu knows the hero of the hands.
                Assert.Equal("Hero", ConfigHeronames.I.GetHeroname(Rooms.PokerStars));
                Assert.False(observer.IsWorking);
                Assert.False(unbuilt.HasUnbuiltHands());
                Assert.True(unbuilt.HasBuiltHands());
                // Hero opened the first hand; in the second the others could open and folded.
                Assert.Equal((1, 1), (env.Stat("Hero", 11).Cases, env.Stat("Hero", 11).Opportunities));
                Assert.Equal((0, 1), (env.Stat("Villain1", 11).Cases, env.Stat("Villain1", 11).Opportunities));
                Assert.Equal((0, 1), (env.Stat("Villain2", 11).Cases, env.Stat("Villain2", 11).Opportunities));
                // AmountWon covers only the hands counted in the stat, here hand 101: Hero
                // collected 0.65 after putting in 0.30 (his 0.40 bet came back), which gives 0.35.
                // The walk is not one of them, as Hero had no chance to open in it.
                Assert.Equal(0.35f, env.Stat("Hero", 11).AmountWon, 3);
                // Hero played both hands, so his player_pdi row counts 2.
                Assert.Equal(2, Convert.ToInt32("select hands_count from player_pdi where nickname = 'Hero'".ExecuteScalar()));
                // Report rows keep the starting stack in the unit of the big blind: $10 is 100 bb.
                ReportHandData row = env.Psd("Hero").ReportData.CashDatas.First(x => x.Date.Minute == 0);
                // A $10 stack over the $0.10 big blind is 100.
                Assert.Equal(100, row.InitialStackSize / row.BBAmount);

                var baseStats = new PlayersBaseStatsRepository();
                baseStats.LoadInBackground();
                BaseStats hero = baseStats.GetBaseStats(new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars });
                // Hero has 2 hands; his raise in 101 is his only VPIP and PFR, because in the walk
                // he put nothing in voluntarily.
                Assert.Equal((2, 1, 1), (hero.Hands, hero.VpipCases, hero.PfrCases));
                // Villain2's call in hand 101 is his one VPIP.
                Assert.Equal(1, baseStats.GetBaseStats(new NicknameRoom { Nickname = "Villain2", Room = Rooms.PokerStars }).VpipCases);

                // A second build finds nothing to build.
                ImportHelper.BuildStats(unbuilt.GetUnbuiltHands(), CancellationToken.None, null);
                Assert.Equal(1, env.Stat("Hero", 11).Cases);

                // Clearing deletes the player rows and the cached player data and marks both hands
                // unbuilt again, ready for another build.
                UnbuiltHandsProvider.ClearAllStatistics();
                Assert.Equal(0, env.Count("player_pdi"));
                Assert.Equal(0, env.Count("players"));
                Assert.False(unbuilt.HasBuiltHands());
                Assert.Equal(2, unbuilt.GetUnbuiltHandsCount());
                Assert.Null(Workflow.Get<PsdCache>().GetPsd(new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars }));
            }
        }

        /// <summary>
        /// Hero's report rows, as the reports window filters them: 0.35 won raising with a two-way
        /// flop in position, 0.20 checking behind two limpers to a three-way flop beside a fish,
        /// and 100 lost all in on the flop with aces against kings (91.62% of the $200 pot).
        /// </summary>
        [Fact]
        public void ReportRowsCarryActionsFlopFishAndAllInEv()
        {
            using (new ConfigWorkDir())
            using (var env = new ImportEnvironment())
            {
                // Fish gets RegHelper.MinHands hands, each with VPIP, before the import, so his
                // base stats exist when Hero's rows are built; the fish filters below then match
                // only the limped hand.
                for (int i = 0; i < RegHelper.MinHands; i++)
                    Workflow.Get<PlayersBaseStatsRepository>().UpdateBaseStats(new PlayerBaseStatsData { Nickname = "Fish", VpipOpp = true, DidVpip = true }, Rooms.PokerStars);
                // Hero's three results: +0.35 in hand 101, +0.20 in the limped hand 103, and -100
                // in the flop all-in; together -99.45.
                string file = env.Write("ps.txt", HandHistories.PokerStars(101) + HandHistories.PokerStarsLimped(103) + Hud.TableHudTests.FlopAllin);
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
                ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, null);
                var reports = new ReportsViewModel(env.Psd("Hero"));
                // Each call resets the filter first, so conditions don't pile up: only the one
                // condition given applies to the sum.
                double Won(Action<ReportHandDataFilterViewModel> condition)
                {
                    reports.Filter.ResetFilterCommand.Execute(null);
                    condition(reports.Filter.ReportFilter.ReportHandDataFilter);
                    reports.Filter.ApplyFilterCommand.Execute(null);
                    return Math.Round(reports.Rows.Sum(x => x.AmountWon), 2);
                }

                // Traced: a raise row is 101 and the all-in (0.35 - 100 = -99.65); out of position
                // is 103 as big blind and the all-in as small blind (0.2 - 100 = -99.8); a regular
                // table keeps all three hands; flop all-in keeps -100.
                Assert.Equal(new[] { -99.65, 0.2, 0.2, 0.35, -99.8, 0.2, 0.2, -99.45, -100 }, new[]
                {
                    Won(x => x.ActionFilter.PreflopActionRows.Single(o => o.Value == PreflopActionRows.R).IsSelected = true),
                    Won(x => x.ActionFilter.PreflopActionFacing.Single(o => o.Value == PreflopActionFacing.TwoOrMoreLimpers).IsSelected = true),
                    Won(x => x.ActionFilter.PlayersCountOnFlop = PlayersCountOnFlop.Three),
                    Won(x => x.IsInPositionFlop = true),
                    Won(x => x.IsOutOfPositionFlop = true),
                    Won(x => x.FishCount.Left = 1),
                    Won(x => x.FishVpip.Left = 50),
                    Won(x => x.IsRegularTable = true),
                    Won(x => x.ActionFilter.AllInStreet = Streets.Flop),
                });
                // Only the all-in row is left. Its EV is Hero's equity share of the $200 pot
                // (about 91.6%, 183.23) less the 100 he put in.
                Assert.Equal(-100 + 183.23, reports.Rows.Single().AllinEV, 2);

                reports.Filter.ResetFilterCommand.Execute(null);
                // Grouping by fish count makes a group titled 1 that holds just the limped hand,
                // the only one with Fish at the table.
                reports.SelectedGrouping = reports.Groupings.Single(x => x.Policy is FishCountReportPolicy);
                Assert.Equal(1, reports.Rows.Single(x => (int)x.Title == 1).HandsCount);
            }
        }

        /// <summary>
        /// The postflop bar: a hand is counted in the filter group it hits, stored by the group's
        /// ShortId and found again by the group's id.
        /// </summary>
        [Fact]
        public void PostflopHandsAreFoundInTheirFilterGroup()
        {
            // Filter 12 is the open raise plus a flop bet, and it is placed in group 40.
            Filter cbet = OpenRaise(12);
            cbet.Streets.Add(new StreetFilterOptions { Street = Streets.Flop, ActionRows = new List<ActionRow> { new ActionRow { Actions = new List<ActionInFilter> { new ActionInFilter(ActionTypes.Bet, true) } } } });
            cbet.GroupsIds = new List<int> { 40 };
            using (var env = new ImportEnvironment(OpenRaise(11), cbet))
            using (new Core.CoreHands.Registrations().Add(new Repository<FilterGroup>(env.Folder + "/groups")))
            {
                // Group 40 points at filter 11 with ShortId 3; the cell below must report 40, not
                // 3.
                Workflow.Get<Repository<FilterGroup>>().ListObjects.Add(new FilterGroup { Id = 40, FilterId = 11, ShortId = 3, Abbreviation = "OR" });
                string file = env.Write("ps.txt", HandHistories.PokerStars(101));
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
                ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, null);

                // In hand 101 Hero raised and bet the flop, so his filter-12 stat has one diagram
                // cell with that hand, in group 40.
                PostflopDiagramCellDataProxy cell = Assert.Single(env.Stat("Hero", 12).GetPostlopDiagramDataProxy(cbet).ListCellDataProxies);
                Assert.Equal((40, 1), (cell.FilterGroupId, cell.Hands.Count));
            }
        }
    }
}
