/*
 * Feeds three of one player's cash hands through PlayerStatisticsData into the reports view model.
 * The model cuts the hands into sessions at long idle gaps and turns each session's hands into
 * win-graph points scaled to the drawn area.
 */
using System;
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Poker;
using Xunit;

namespace ZenreVex.Tests.DataView
{
    public class CashSessionsTests
    {
        [Fact]
        public void HandsSplitIntoSessionsAndTheGraphScalesToTheShownLine()
        {
            var start = new DateTime(2020, 1, 1, 20, 0, 0);
            // Amounts are in cents with a 100-cent big blind, so 100 won is 1 bb.
            var hands = new List<ReportHandData>
            {
                new ReportHandData { HandId = 1, Date = start, AmountWon = 100, BBAmount = 100 },
                new ReportHandData { HandId = 2, Date = start.AddMinutes(10), AmountWon = -50, BBAmount = 100, WentToSd = true },
                // 40 minutes idle: a new session.
                new ReportHandData { HandId = 3, Date = start.AddMinutes(50), AmountWon = 200, BBAmount = 100 }
            };

            // The reports window's cash sessions of the player's hands.
            var psd = new PlayerStatisticsData { Player = new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars } }
                .AddReportData(hands, new List<ReportHandData>());
            List<CashSessionViewModel> sessions = new ReportsViewModel(psd).Sessions;

            Assert.Equal(2, sessions.Count);
            Assert.Equal(start, sessions[0].DateStarts);
            // A session lasts from its first hand to its last, here 10 minutes, and not up to the
            // idle cut.
            Assert.Equal(TimeSpan.FromMinutes(10), sessions[0].Length);
            Assert.Equal(2, sessions[0].WinningsData.HandsCount);
            // 50 cents won, shown in dollars.
            Assert.Equal(0.5, sessions[0].WinningsData.AmountWon);
            Assert.Equal(new[] { 3 }, sessions[1].CashSession.HandDatas.ConvertAll(h => h.HandId));

            // Net won in big blinds: 0, 1, 0.5, drawn from the top (1 bb) to the bottom (0).
            var points = WinGraphReportViewModel.GetPoints(sessions[0].CashSession.HandDatas, new WinGraphOptions { AmountUnits = AmountUnits.BigBlind });
            // X spreads the starting point and the two hands evenly from 0 to 1.
            Assert.Equal(new[] { 0, 0.5, 1 }, points.ConvertAll(p => p.X));
            Assert.Equal(new[] { 1, 0, 0.5 }, points.ConvertAll(p => p.AmountWon));
        }
    }
}
