/*
 * Tests the report filters against hand records from one builder: the default record is on the
 * button at a six-max table, with a 100 bb stack and one fish in the small blind, and each case
 * changes only the fields it checks. The tests cover the per-hand filter, the action-row filter,
 * the tournament filter, the helper that tracks sessions across calls, the date range, and a full
 * save, load and clone of a filter. The assertions fix the rules: a new filter passes everything,
 * and a narrowed filter rejects hands whose value is unknown or outside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using Xunit;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.DataView
{
    public class ReportFilteringTests
    {
        /// <summary>
        /// Builds a record that the filters read. The set callback runs after the defaults, so a
        /// test overrides only what it checks, and a null callback returns the plain default
        /// record.
        /// </summary>
        private static ReportHandData Hand(Action<ReportHandData> set = null)
        {
            var data = new ReportHandData
            {
                Date = new DateTime(2024, 3, 5, 14, 0, 0),
                TableSize = 6,
                InitialPlayersCount = 6,
                BBAmount = 100,
                InitialStackSize = 10000,
                Position = Positions.BTN,
                FishCount = 1,
                FishPositions = Positions.SB,
                MaxFishVpip = 45
            };
            set?.Invoke(data);
            return data;
        }

        [Fact]
        public void NewFiltersHitAllHandsAndLetEveryHandThrough()
        {
            // A fresh filter narrows nothing, so it passes even an Omaha limit hand with no fish.
            var filter = new ReportFilter();

            Assert.True(filter.HitsAllHands());
            Assert.True(filter.ReportHandDataFilter.Hits(Hand()));
            Assert.True(filter.ReportHandDataFilter.Hits(Hand(x => { x.IsOmaha = true; x.IsLimit = true; x.FishCount = 0; })));
        }

        [Fact]
        public void HandFilterNarrowsByRoomLimitPositionsAndStack()
        {
            // The default record sets neither IsPotLimit nor IsLimit, and this no-limit filter
            // passes it; a pot-limit hand fails.
            var filter = new ReportHandDataFilter { IsNoLimit = true };
            Assert.True(filter.Hits(Hand()));
            Assert.False(filter.Hits(Hand(x => x.IsPotLimit = true)));

            // Positions combine as flags, so this filter admits a player on either the BTN or the
            // CO.
            filter = new ReportHandDataFilter { PlayerPositions = Positions.BTN | Positions.CO };
            Assert.True(filter.Hits(Hand()));
            Assert.False(filter.Hits(Hand(x => x.Position = Positions.SB)));

            // Early includes UTG. The default record leaves PositionOfFirstRaiser unset, so it is
            // rejected.
            filter = new ReportHandDataFilter { PositionsOfFirstRaiser = Positions.Early };
            Assert.False(filter.Hits(Hand()));
            Assert.True(filter.Hits(Hand(x => x.PositionOfFirstRaiser = Positions.UTG)));

            // 10000 / 100 = 100 bb.
            filter = new ReportHandDataFilter { InitialStacksize = new Range(0, 50) };
            // The default 100 bb lies outside 0 to 50. A stack of 4000 is 40 bb, so it passes, and
            // the narrowed range makes HitsAllHands false.
            Assert.False(filter.Hits(Hand()));
            Assert.True(filter.Hits(Hand(x => x.InitialStackSize = 4000)));
            Assert.False(filter.HitsAllHands());
        }

        [Fact]
        public void FishVpipIsOnlyEnforcedWhenNarrowedAndThenNeedsAFish()
        {
            // The default fish VPIP of 45 lies inside 40 to 60 and 30 lies outside. With no fish
            // at all, the narrowed range rejects the hand even though its field still holds 45.
            var filter = new ReportHandDataFilter { MaxFishVpip = new Range(40, 60) };

            Assert.True(filter.Hits(Hand()));
            Assert.False(filter.Hits(Hand(x => x.MaxFishVpip = 30)));
            Assert.False(filter.Hits(Hand(x => x.FishCount = 0)));
        }

        [Fact]
        public void HourWindowWrapsPastMidnight()
        {
            // The left hour is later than the right, so the window wraps past midnight. 23:30 and
            // 03:10 fall inside, while noon falls outside; a filter without hours passes noon.
            var filter = new ReportHandDataFilter { DatePlayedHourLeft = 22, DatePlayedHourRight = 3 };

            Assert.True(filter.HitsDatePlayedHour(new DateTime(2024, 1, 1, 23, 30, 0)));
            Assert.True(filter.HitsDatePlayedHour(new DateTime(2024, 1, 1, 3, 10, 0)));
            Assert.False(filter.HitsDatePlayedHour(new DateTime(2024, 1, 1, 12, 0, 0)));
            Assert.True(new ReportHandDataFilter().HitsDatePlayedHour(new DateTime(2024, 1, 1, 12, 0, 0)));
        }

        [Fact]
        public void DistanceToFishCountsSeatsFromThePlayer()
        {
            var btn = Hand();
            // Shifts the button one seat at a six-seat table, so a fish there is at distance 1.
            // The default fish in the SB fails distance 4. A second fish on the same seat also
            // makes distance 1 fail.
            var seatOfFishOneBehind = Positions.BTN.GetPositionShifted(1, 6);
            var filter = new ReportHandDataFilter { DistanceToFish = 1 };

            Assert.True(filter.Hits(Hand(x => x.FishPositions = seatOfFishOneBehind)));
            Assert.False(new ReportHandDataFilter { DistanceToFish = 4 }.Hits(btn));
            Assert.False(filter.Hits(Hand(x => { x.FishCount = 2; x.FishPositions = seatOfFishOneBehind; })));
        }

        [Fact]
        public void PreflopRangeKeepsOnlyHandsWithAChosenCell()
        {
            // One flag for each of the 169 starting-hand cells, with only cell 0 chosen. Cell 14
            // fails, and so does the default record, which never sets HoleCardsCellNmb.
            var cells = new bool[169];
            cells[0] = true;
            var filter = new ReportHandDataFilter { PreflopRange = new PreflopRangeHoldem(cells.ToList()) };

            Assert.True(filter.Hits(Hand(x => x.HoleCardsCellNmb = 0)));
            Assert.False(filter.Hits(Hand(x => x.HoleCardsCellNmb = 14)));
            Assert.False(filter.Hits(Hand()));
        }

        [Fact]
        public void ActionFilterMatchesRowStartsOrWholeRows()
        {
            var filter = new ReportHandDataActionFilter();
            Assert.True(filter.HitsAllHands());

            // Adding a row narrows the filter. CRC begins with C and passes, but RC does not.
            filter.PreflopActionRows.Add(PreflopActionRows.C);
            Assert.False(filter.HitsAllHands());
            Assert.True(filter.Hits(Hand(x => x.PreflopActionRow = PreflopActionRows.CRC)));
            Assert.False(filter.Hits(Hand(x => x.PreflopActionRow = PreflopActionRows.RC)));

            // With this flag the row must equal C exactly, so CRC, which passed a moment before,
            // now fails.
            filter.IsLastPlayersActionOnStreetPreflop = true;
            Assert.False(filter.Hits(Hand(x => x.PreflopActionRow = PreflopActionRows.CRC)));
            Assert.True(filter.Hits(Hand(x => x.PreflopActionRow = PreflopActionRows.C)));

            // The flop row and the flop player count must both match. BC begins with B, yet the
            // three-player hand fails.
            var flop = new ReportHandDataActionFilter { PlayersCountOnFlop = PlayersCountOnFlop.Two };
            flop.FlopActionRows.Add(PostflopActionRows.B);
            Assert.True(flop.Hits(Hand(x => { x.FlopActionRow = PostflopActionRows.BC; x.PlayersCountOnFlop = PlayersCountOnFlop.Two; })));
            Assert.False(flop.Hits(Hand(x => { x.FlopActionRow = PostflopActionRows.BC; x.PlayersCountOnFlop = PlayersCountOnFlop.Three; })));

            var facing = new ReportHandDataActionFilter();
            // Once a facing case is chosen, the default record, which sets none, is rejected.
            facing.PreflopActionFacing.Add(PreflopActionFacing.OneRaise);
            Assert.False(facing.Hits(Hand()));
            Assert.True(facing.Hits(Hand(x => x.PreflopActionFacing = PreflopActionFacing.OneRaise)));
        }

        [Fact]
        public void ActionRowsCompareByTheirLetters()
        {
            // Rows compare by their letters. None is the empty row and a prefix of every row,
            // while X is shorter than XR and does not start with it.
            Assert.True(ActionRowsHelper.StartsWith(PreflopActionRows.CRC, PreflopActionRows.CR));
            Assert.True(ActionRowsHelper.StartsWith(PostflopActionRows.XRF, PostflopActionRows.None));
            Assert.False(ActionRowsHelper.StartsWith(PostflopActionRows.X, PostflopActionRows.XR));
            Assert.Equal(PostflopActionRows.XR, ActionRowsHelper.ToPostflopRow(new[] { ActionTypes.Check, ActionTypes.Raise }));
            // A bet has no preflop row, so the conversion returns null; ToActions turns a row back
            // into its actions.
            Assert.Null(ActionRowsHelper.ToPreflopRow(new[] { ActionTypes.Bet }));
            Assert.Equal(new[] { ActionTypes.Call, ActionTypes.Raise }, ActionRowsHelper.ToActions(PreflopActionRows.CR));
        }

        [Fact]
        public void ActionFiltersAreEqualRegardlessOfOrder()
        {
            // The same rows in another order compare equal. A repeated R then makes the filters
            // differ, so counts matter, not only membership.
            var a = new ReportHandDataActionFilter();
            a.PreflopActionRows.AddRange(new[] { PreflopActionRows.C, PreflopActionRows.R });
            var b = new ReportHandDataActionFilter();
            b.PreflopActionRows.AddRange(new[] { PreflopActionRows.R, PreflopActionRows.C });

            Assert.True(a.Equals(b));
            b.PreflopActionRows.Add(PreflopActionRows.R);
            Assert.False(a.Equals(b));
        }

        [Fact]
        public void TournamentFilterNeedsKnownValuesOnceNarrowed()
        {
            // A new tournament filter passes every tournament. A buy-in of 10 passes 5 to 20, but
            // a tournament with no buy-in fails once the range is narrowed, and one without a
            // bounty fails HasBounty.
            var info = new TournamentInfo { BuyIn = 10, TableSize = 9, TotalPlayers = 180, Room = Rooms.PokerStars };
            var filter = new TournamentInfoFilter();
            Assert.True(filter.HitsAllHands());
            Assert.True(filter.Hits(info));

            filter.BuyIn = new Range(5, 20);
            Assert.True(filter.Hits(info));
            Assert.False(filter.Hits(new TournamentInfo { TableSize = 9, TotalPlayers = 180 }));

            filter = new TournamentInfoFilter { HasBounty = true };
            Assert.False(filter.Hits(info));
        }

        [Fact]
        public void ReportFilterHelperChecksRebuysTournamentAndHands()
        {
            var stats = new PlayerStatisticsData();
            var filter = new ReportFilter { RebuysRange = new Range(1, 3) };
            // The statistics object is empty, so a tournament hand fails a rebuy range of 1 to 3
            // but passes ZeroToInf. The helper sees the changed range, so it reads the filter it
            // was given, not a copy.
            var helper = new ReportFilterHelper(filter, stats, true, allowZeroHands: true, isHandsList: true);

            Assert.False(helper.ProcessReportHandData(Hand(x => { x.IsTourney = true; x.TournamentId = 7; })));

            filter.RebuysRange = Range.ZeroToInf;
            Assert.True(helper.ProcessReportHandData(Hand(x => { x.IsTourney = true; x.TournamentId = 7; })));

            var cash = new ReportFilterHelper(new ReportFilter(), stats, false);
            // The cash helper keeps session state from call to call, so the order of the calls
            // matters. The first hand, at 14:00, is minute zero of its session, which is under 60
            // minutes, so it fails.
            cash.ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes = new Range(60, double.PositiveInfinity);
            Assert.False(cash.ProcessReportHandData(Hand()));
            // 25 and then 50 minutes into the session are too short; 75 minutes pass.
            Assert.False(cash.ProcessReportHandData(Hand(x => x.Date = new DateTime(2024, 3, 5, 14, 25, 0))));
            Assert.False(cash.ProcessReportHandData(Hand(x => x.Date = new DateTime(2024, 3, 5, 14, 50, 0))));
            Assert.True(cash.ProcessReportHandData(Hand(x => x.Date = new DateTime(2024, 3, 5, 15, 15, 0))));
            // A pause longer than the inactive interval starts a new session.
            Assert.False(cash.ProcessReportHandData(Hand(x => x.Date = new DateTime(2024, 3, 5, 16, 0, 0))));
        }

        [Fact]
        public void DateRangeFlagsPickTheirSpan()
        {
            var range = new ReportDateRange();
            // A default range is all time, so even a very old date passes.
            Assert.True(range.Hits(new DateTime(1990, 1, 1)));

            // The end day counts whole: 18:00 on the last day passes, but 01:00 on the next day
            // fails. A span that overlaps the start intersects, and so does a span that covers the
            // whole range.
            range = new ReportDateRange { AllTime = false, IsSpecificDatesSelected = true, DateStarts = new DateTime(2024, 1, 1), DateEnds = new DateTime(2024, 1, 5) };
            Assert.True(range.Hits(new DateTime(2024, 1, 5, 18, 0, 0)));
            Assert.False(range.Hits(new DateTime(2024, 1, 6, 1, 0, 0)));
            Assert.True(range.Intersects(new DateTime(2023, 12, 1), new DateTime(2024, 1, 2)));
            Assert.True(range.Intersects(new DateTime(2023, 12, 1), new DateTime(2024, 2, 1)));

            // Today starts at midnight, so a minute earlier fails. With no flag set, GetDateRange
            // returns null.
            range = new ReportDateRange { AllTime = false, Today = true };
            Assert.False(range.Hits(DateTime.Today.AddMinutes(-1)));
            Assert.Null(new ReportDateRange { AllTime = false }.GetDateRange());
            // The given day is a Sunday, and with Monday as the first day the start of its week
            // falls on a Monday.
            Assert.Equal(DayOfWeek.Monday, global::Common.DateTimeExtensions.StartOfWeek(new DateTime(2024, 3, 10), DayOfWeek.Monday).DayOfWeek);
        }

        [Fact]
        public void ReportFilterFilesRoundTripWithTheirRanges()
        {
            var dir = Path.Combine(Path.GetTempPath(), "zx-reportfilter-" + Guid.NewGuid().ToString("N"));
            // The sub folder does not exist yet, so the load that follows succeeding shows that
            // Save creates it.
            var path = Path.Combine(dir, "sub", "filter.rf");
            try
            {
                var filter = new ReportFilter();
                filter.ReportHandDataFilter.FishCount = new Range(0, 0);
                filter.ReportHandDataFilter.Room = Rooms.PokerStars;
                filter.ReportHandDataFilter.DatePlayedHourRight = 0;
                filter.ReportHandDataFilter.ActionFilter.FlopActionRows.Add(PostflopActionRows.XR);
                filter.TournamentInfoFilter.BuyIn = new Range(0, 5);
                filter.RebuysRange = new Range(0, 0);

                var saveLoad = new ReportFilterSaveLoad();
                saveLoad.Save(new ReportFilterFileInfo(filter, path));
                var loaded = saveLoad.Load(path);

                // The loaded filter equals the saved one and keeps the narrowed fish range.
                // PlayersInHand was never touched and comes back with a right end of 10.
                Assert.Equal(path, loaded.FileName);
                Assert.True(filter.Equals(loaded.Filter));
                Assert.Equal(0, loaded.Filter.ReportHandDataFilter.FishCount.Right);
                Assert.Equal(10, loaded.Filter.ReportHandDataFilter.PlayersInHand.Right);
                // A missing file loads as null, and a blank file name makes Save throw.
                Assert.Null(saveLoad.Load(Path.Combine(dir, "missing.rf")));
                Assert.Throws<ArgumentException>(() => saveLoad.Save(new ReportFilterFileInfo(filter, " ")));

                // The clone has its own ranges, so changing it leaves the original at 0 and the
                // two no longer compare equal.
                var clone = filter.CloneByProto();
                clone.ReportHandDataFilter.FishCount.Right = 3;
                Assert.Equal(0, filter.ReportHandDataFilter.FishCount.Right);
                Assert.False(clone.Equals(filter));
            }
            finally
            {
                // Runs even when an assertion fails, so every run removes its own temporary
                // folder.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
