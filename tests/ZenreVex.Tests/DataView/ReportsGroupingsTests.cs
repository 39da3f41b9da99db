/*
 * Checks the reports view model's groupings against two small hand lists, one of cash hands and
 * one of tournament hands. The statistics data gets its hands through AddReportData and one stored
 * tournament summary, and a registered TournamentInfoRepository supplies the buy-ins. The test
 * then switches the grouping and the IsTourney flag on one view model and reads its rows each
 * time. The view model therefore has to rebuild Rows whenever either setting changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;
using Xunit;

namespace ZenreVex.Tests.DataView
{
    /// <summary>
    /// The reports window's stack-size and big-pot groupings, its last tournaments and their net
    /// won by buy-in.
    /// </summary>
    [Collection("CoreState")]
    public class ReportsGroupingsTests
    {
        /// <summary>
        /// The CoreState collection makes xUnit run this test one at a time with the other tests
        /// that touch the same core state.
        /// </summary>
        [Fact]
        public void StacksBigPotsAndTournamentsByBuyin()
        {
            var start = new DateTime(2020, 1, 1, 20, 0, 0);
            // The stacks are 10000, 1500 and 2000 chips at a big blind of 100, which is 100, 15
            // and 20 big blinds.
            var cash = new List<ReportHandData>
            {
                new ReportHandData { HandId = 1, Date = start, AmountWon = 2500, BBAmount = 100, InitialStackSize = 10000 },
                new ReportHandData { HandId = 2, Date = start.AddMinutes(1), AmountWon = -300, BBAmount = 100, InitialStackSize = 1500 },
                new ReportHandData { HandId = 3, Date = start.AddMinutes(2), AmountWon = -2200, BBAmount = 100, InitialStackSize = 2000 }
            };
            var tourneys = new List<ReportHandData>
            {
                new ReportHandData { HandId = 4, Date = start, IsTourney = true, TournamentId = 11, AmountWon = 50, BBAmount = 100, InitialStackSize = 1500 },
                // 5 bb, but a third of the stack: big in a tournament.
                new ReportHandData { HandId = 5, Date = start.AddHours(1), IsTourney = true, TournamentId = 12, AmountWon = -500, BBAmount = 100, InitialStackSize = 1500 },
                new ReportHandData { HandId = 6, Date = start.AddHours(2), IsTourney = true, TournamentId = 13, AmountWon = 100, BBAmount = 100, InitialStackSize = 1500 }
            };
            // Tournament 11 gets a summary with a prize of 30 and one rebuy. Tournaments 12 and 13
            // get no summary.
            var psd = new PlayerStatisticsData { Player = new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars } }.AddReportData(cash, tourneys);
            psd.TournamentSummaries.Summaries[11] = new PlayerTournamentSummary { TournamentId = 11, DateStart = start, Prize = 30, RebuysCount = 1 };

            var infos = new TournamentInfoRepository();
            infos.AddOrUpdate(new TournamentInfo { Id = 11, BuyIn = 5.5 });
            infos.AddOrUpdate(new TournamentInfo { Id = 12, BuyIn = 5.5 });
            infos.AddOrUpdate(new TournamentInfo { Id = 13, BuyIn = 2.2 });

            // The repository is registered only inside the using block, and the view model reads
            // the buy-ins from it there.
            using (new CoreHands.Registrations().Add(infos))
            {
                var reports = new ReportsViewModel(psd);
                reports.SelectedGrouping = reports.Groupings.Single(g => g.Name == "Stack size");
                // A stack of 15 bb falls in 10-20 and a stack of 20 bb falls in 20-40, so a
                // bucket's lower bound is inclusive. The rows come out in stack order, not in hand
                // order.
                Assert.Equal(new[] { "10-20 bb", "20-40 bb", "100+ bb" }, reports.Rows.Select(r => r.TitleText));

                reports.SelectedGrouping = reports.Groupings.Single(g => g.Name == "Big pots");
                // The cash results are 2500, -300 and -2200 at a big blind of 100. That is +25 bb,
                // a big win; -3 bb, another pot; and -22 bb, a big loss.
                Assert.Equal(new[] { "Big wins", "Other pots", "Big losses" }, reports.Rows.Select(r => r.TitleText));
                // Cash rows show the hands' cents in dollars, tournament rows their chips.
                Assert.Equal(new[] { 25.0, -3, -22 }, reports.Rows.Select(r => r.AmountWon));

                // Switching to tournament hands rebuilds the rows from the second list.
                reports.IsTourney = true;
                // Hand 4 (+0.5 bb) and hand 6 (+1 bb) are other pots. Hand 5 loses 500 of a 1500
                // stack, so it counts as a big loss.
                Assert.Equal(new[] { "Other pots", "Big losses", "Other pots" }, tourneys.Select(h => reports.SelectedGrouping.Policy.GetGroup(h)));
                // Other pots sums hands 4 and 6 to 150 chips. There is no big win among these
                // hands, so no "Big wins" row appears.
                Assert.Equal(new[] { 150.0, -500 }, reports.Rows.Select(r => r.AmountWon));

                // The latest first; 11 won 30 for two buy-ins, 12 has no summary yet.
                Assert.Equal(new[] { 13, 12, 11 }, reports.LastTournaments.Select(t => t.TournamentInfo.Id));
                // Tournament 11 nets a prize of 30 minus two buy-ins of 5.5, which is 19.
                // Tournaments without a summary net minus their buy-in.
                Assert.Equal(new[] { -2.2, -5.5, 19 }, reports.LastTournaments.Select(t => t.NetWon));
                // The buy-in rows are ordered by buy-in, smallest first.
                Assert.Equal(new double?[] { 2.2, 5.5 }, reports.BuyinRows.Select(r => ((BuyinRake)r.Title).BuyInTotal));
                // Net won per buy-in: the 5.5 row adds tournament 12's -5.5 to tournament 11's 19,
                // giving 13.5.
                Assert.Equal(new[] { -2.2, 13.5 }, reports.BuyinRows.Select(r => r.NetWon));
            }
        }
    }
}
