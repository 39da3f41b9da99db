/*
 * Drives the player-statistics model directly, without a database: a parsed showdown hand is
 * wrapped in a CheckFilterData and folded into StatData by Update, and separate StatData chunks
 * are combined by AddData. Alongside that, the tests pin down the arithmetic of win-graph vectors,
 * tournament results, the 169-cell preflop range, seat positions and the preflop action stamp.
 * Every test builds fresh objects and parses its own copy of the hand from
 * CoreHands.ParseShowdown, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// A player's stats built from hands and merged, win graphs, tournament results,
    /// preflop ranges, positions and what a player faced preflop.
    /// </summary>
    public class StatsTests
    {
        /// <summary>
        /// Returns the player's first action on the given street, and First throws if there is
        /// none. The parsed hand must therefore hold a preflop and a flop action for Hero and a
        /// flop action for Utg.
        /// </summary>
        private static ActionInHand Action(Hand hand, Streets street, string nickname) =>
            hand.GetAllActions().First(x => x.Street == street && x.Nickname == nickname);

        /// <summary>
        /// Builds the filter input for Hero calling preflop, with hit, case and opportunity all
        /// set. Hero's next action is a flop check and the villain's next action is a flop bet by
        /// Utg. The action profit is passed in so tests can feed different values into the running
        /// mean, while AmountWon is always Hero's real result in the hand.
        /// </summary>
        private static CheckFilterData HerosPreflopCall(Hand hand, double actionProfit) => new CheckFilterData
        {
            Filter = new Filter(), Hand = hand, PlayerInHand = hand.HeroPlayer, IsPreflopFilter = true,
            HitCaseOpp = new HitCaseOpp { Hit = true, Case = true, Opp = true },
            HitedAction = Action(hand, Streets.Preflop, "Hero"), HitedActionType = ActionTypes.Call,
            NextHerosAction = Action(hand, Streets.Flop, "Hero"), NextHerosActionType = ActionTypes.Check,
            NextVillainsAction = Action(hand, Streets.Flop, "Utg"), NextVillainsActionType = ActionTypes.Bet,
            ActionProfit = actionProfit, AmountWon = hand.HeroPlayer.AmountWonInHand,
        };

        [Fact]
        public void HerosCallInAParsedHandIsCountedWithItsDiagramAndNextActions()
        {
            Hand hand = CoreHands.ParseShowdown();
            // The database id is set by hand so the test can check that the diagram cell records
            // it.
            hand.IdInDatabase = 42;

            StatData stat = new StatData().Update(HerosPreflopCall(hand, 50.5));

            // One hand with every flag set raises cases, opportunities, won, went-to-showdown and
            // won-at-showdown each to 1.
            Assert.Equal((1, 1, 1, 1, 1), (stat.Cases, stat.Opportunities, stat.WonHandCases, stat.WentToSdCases, stat.WonHandAtSdCases));
            Assert.Equal(50.5f, stat.AmountWon);
            PreflopCellHandData cell = Assert.Single(stat.PreflopDiagramData.PreflopCellDatas);
            // Cell 13 is the row 1, column 0 cell of the row-major grid, which is AKo in the
            // numbering checked in DataViewHelpersTests. IsRaise is false because the hit action
            // is a call.
            Assert.Equal((42, (byte)13, false), (cell.HandId, cell.CellNmb, cell.IsRaise));
            Assert.True(cell.VillainRaisedOrBet);
            // The call counts as both a case and an opportunity of the diagram's call stat, while
            // the raise stat gets only the opportunity.
            Assert.Equal((1, 1, 0, 1), (stat.PreflopDiagramData.CallStat.Cases, stat.PreflopDiagramData.CallStat.Opps, stat.PreflopDiagramData.RaiseStat.Cases, stat.PreflopDiagramData.RaiseStat.Opps));
            NextActionStatDataSet next = stat.NextActionsStatDatas;
            // Hero's flop check is a check case and also a bet opportunity that wasn't taken.
            // Utg's flop bet is a villain bet case, matching the next-action types set in
            // HerosPreflopCall.
            Assert.Equal((1, 0, 1, 1, 0), (next.HerosActions.Checks.Cases, next.HerosActions.Bets.Cases, next.HerosActions.Bets.Opps, next.VillainsActions.Bets.Cases, next.VillainsActions.Checks.Cases));
        }

        [Fact]
        public void BetSizingSplitCountsTheHandUnderItsOption()
        {
            Hand hand = CoreHands.ParseShowdown();
            CheckFilterData check = HerosPreflopCall(hand, 2);
            // Both options describe a preflop call sized against the pot with any stack; they
            // differ only in the amount range, 1 to 1.5 pots against 2 to 3.
            BetSizingOption VsOpen(double left, double right) => new BetSizingOption
                { ActionType = ActionTypes.Call, HandStage = HandStage.Preflop, AmountRange = new Range(left, right), StacksizeToXRange = Range.ZeroToInf, ToPot = true };
            BetSizingOption vsOpen = VsOpen(1, 1.5), vsBigOpen = VsOpen(2, 3);
            // Each option becomes hit data with the opportunity always set and the case decided by
            // ActionHitCase from Hero's preflop call, so only an option whose range holds the
            // call's size counts a case.
            check.BetSizingData.AddRange(new[] { vsOpen, vsBigOpen }.Select(x => new BetSizingHitData { Id = x.IdShort, BetSizingOption = x, Opp = true, Case = BetSizingHelper.ActionHitCase(check.HitedAction, x, hand.HeroPlayer) }));

            // The same input is applied twice to show that counts add up per option rather than
            // being overwritten.
            StatData stat = new StatData().Update(check).Update(check);

            // vsOpen gets two cases out of two opportunities, while vsBigOpen gets two
            // opportunities and no case, so Hero's call falls inside the 1 to 1.5 range.
            Assert.Equal((2, 2), (stat.BetSizingDataSet.GetStatValue(vsOpen.IdShort).Cases, stat.BetSizingDataSet.GetStatValue(vsOpen.IdShort).Opps));
            Assert.Equal((0, 2), (stat.BetSizingDataSet.GetStatValue(vsBigOpen.IdShort).Cases, stat.BetSizingDataSet.GetStatValue(vsBigOpen.IdShort).Opps));
            Assert.Equal(2, stat.BetSizingDataSet.Items.Count);
            // Next actions are tracked per option too: both flop checks land under vsOpen.
            Assert.Equal(2, stat.BetSizingDataSet.GetNexHerosAction(vsOpen.IdShort).Checks.Cases);
            // Each Update writes one diagram cell per option, tagged with its BetSizingId, so two
            // updates with two options give four cells in option order.
            Assert.Equal(new int[] { vsOpen.IdShort, vsBigOpen.IdShort, vsOpen.IdShort, vsBigOpen.IdShort }, stat.PreflopDiagramData.PreflopCellDatas.Select(x => x.BetSizingId));
        }

        [Fact]
        public void HandWithoutAnOpportunityLeavesTheStatAsItWas()
        {
            CheckFilterData check = HerosPreflopCall(CoreHands.ParseShowdown(), 50.5);
            // A case without an opportunity makes Update ignore the hand entirely, leaving the
            // diagram null rather than empty.
            check.HitCaseOpp = new HitCaseOpp { Case = true };

            StatData stat = new StatData().Update(check);

            Assert.True(stat.IsEmpty() && stat.AmountWon == 0 && stat.PreflopDiagramData == null);
        }

        [Fact]
        public void ActionProfitKeepsARunningMeanAndSpread()
        {
            Hand hand = CoreHands.ParseShowdown();
            StatData stat = new StatData().Update(HerosPreflopCall(hand, 10)).Update(HerosPreflopCall(hand, 20));

            // With action profits 10 and 20 the total is 30 and the mean is 30 / 2 = 15. The
            // spread of 5 is the population standard deviation, sqrt(((10 - 15)² + (20 - 15)²) /
            // 2).
            Assert.Equal((30f, 15f, 5f), (stat.ActionProfit, stat.ActionProfitAverage, stat.ActionProfitDispersion));
        }

        [Fact]
        public void MergingChunksAddsCountsPoolsTheSpreadAndCopiesParts()
        {
            Hand hand = CoreHands.ParseShowdown();
            // first has two cases with profits 10 and 10, so its mean is 10 and its spread 0. It
            // also has two won hands and the diagram cells from both updates.
            StatData first = new StatData().Update(HerosPreflopCall(hand, 10)).Update(HerosPreflopCall(hand, 10));
            first.BoardStatDatas = new List<BoardGroupStatData> { new BoardGroupStatData { BoardGroupId = 1, Cases = 1, Opportunites = 2 } };
            // second is set by hand: 3 cases, 6 opportunities, a profit of 60 with a mean of 20,
            // no spread and no diagram.
            StatData second = new StatData { Cases = 3, Opportunities = 6, ActionProfit = 60, ActionProfitAverage = 20, WonHandCases = 2 };
            second.BoardStatDatas = new List<BoardGroupStatData> { new BoardGroupStatData { BoardGroupId = 1, Cases = 2, Opportunites = 3 }, new BoardGroupStatData { BoardGroupId = 4, Cases = 1, Opportunites = 1 } };

            StatData merged = new StatData().AddData(first).AddData(second);

            Assert.Equal((5, 8, 4), (merged.Cases, merged.Opportunities, merged.WonHandCases));
            // Means are pooled by cases, not opportunities: (2 × 10 + 3 × 20) / 5 = 16, which
            // equals the total of 80 over 5 cases.
            Assert.Equal((80f, 16f), (merged.ActionProfit, merged.ActionProfitAverage));
            // The result matches the pooled variance in which each chunk's spread plus its squared
            // distance from the new mean is weighted by cases: (2 × (0 + 36) + 3 × (0 + 16)) / 5 =
            // 24.
            Assert.Equal(Math.Sqrt(24), merged.ActionProfitDispersion, 4);
            // Board groups with the same id are summed, so group 1 gets 1 + 2 cases and 2 + 3
            // opportunities. Group 4, found only in second, is taken over as it is.
            Assert.Equal(new[] { (1, 3, 5), (4, 1, 1) }, merged.BoardStatDatas.Select(x => ((int)x.BoardGroupId, (int)x.Cases, (int)x.Opportunites)));
            // Changing first after the merge leaves merged untouched, so AddData copies the
            // diagram cells and board groups instead of sharing first's lists and objects.
            first.PreflopDiagramData.PreflopCellDatas.Clear();
            first.BoardStatDatas[0].Cases = 100;
            Assert.Equal((2, 3), (merged.PreflopDiagramData.PreflopCellDatas.Count, (int)merged.BoardStatDatas[0].Cases));
        }

        [Fact]
        public void WinGraphVectorSplitsHandsByShowdownAndScalesOnSubtraction()
        {
            // Hands are split by WentToSd: the 150 goes to the showdown line and the -100 to the
            // non-showdown line.
            WinGraphVector vector = new WinGraphVector()
                + new ReportHandData { Currency = Currencies.USD, AmountWon = 150, BBAmount = 100, WentToSd = true, AllInEvDiff = 50 }
                + new ReportHandData { Currency = Currencies.USD, AmountWon = -100, BBAmount = 100 };

            // All-in EV is the amount won plus the EV difference: 50 + 50 = 100.
            Assert.Equal((2, 50.0, 150.0, -100.0, 100.0), (vector.HandsCount, vector.AmountWon, vector.AmountWonAtSD, vector.AmountWonWithoutSD, vector.AllinEV));
            // The big-blind values divide by each hand's 100 big blind, so 50 becomes 0.5 and 150
            // becomes 1.5.
            Assert.Equal((0.5, 1.5, -1.0, 1.0), (vector.AmountWonInBB, vector.AmountWonAtSDInBB, vector.AmountWonWithoutSDInBB, vector.AllinEVInBB));

            // Subtracting two points gives a vector over the ten days between their dates,
            // carrying the later point's 100 hands and 30 won.
            WinGraphVector tenDays = new WinGraphPoint { Date = new DateTime(2020, 1, 11), HandsCount = 100, AmountWon = 30 } - new WinGraphPoint { Date = new DateTime(2020, 1, 1) };
            WinGraphVector fourDays = new WinGraphVector { Period = TimeSpan.FromDays(4), AmountWon = 10 }, rest = tenDays - fourDays;
            // Amounts subtract directly, 30 - 10 = 20. The hands count comes out as 60 even though
            // fourDays has none, which matches 100 hands scaled by the 6 of 10 days that remain.
            Assert.Equal((TimeSpan.FromDays(6), 60, 20.0), (rest.Period, rest.HandsCount, rest.AmountWon));
            // A vector can't subtract one with a longer period.
            Assert.Throws<InvalidOperationException>(() => fourDays - tenDays);
        }

        [Fact]
        public void TournamentResultsGiveRoiWithBountiesRebuysAndRollbacks()
        {
            var data = new TournamentsWinData();
            data.OnFinishedTournament(30, 10);
            data.OnFinishedTournament(0, 10);
            // Two finished tournaments with prizes of 30 and 0 on buy-ins of 10 give an ROI of (30
            // - 20) / 20 = 50%.
            Assert.Equal(50, data.RoiInPercents, 6);

            data.AddBounty(5, 10);
            data.OnDidRebuy(10, 1);
            // The bounty adds 5 to both prizes and bounties without touching buy-ins. The rebuy
            // adds a buy-in of 10 and a third buy-in count.
            Assert.Equal((35.0, 30.0, 3, 5.0), (data.Prizes, data.BuyIns, data.BuyinsCount, data.Bounties));

            data.RollbackTournament(30, 10, 0);
            // Rolling back the tournament with the 30 prize removes one completed tournament and
            // one buy-in count. The 0.5 returned buy-ins that remain match the 5 bounty over its
            // 10 buy-in.
            Assert.Equal((1, 2, 0.5), (data.CompletedTournamentsCount, data.BuyinsCount, data.ReturnedBuyinsCount));

            var fromSummary = new TournamentsWinData().Add(new PlayerTournamentSummary { Prize = 40, RebuysCount = 1, HandsCount = 80 },
                new TournamentInfo { BuyIn = 10, Currency = Currencies.USD }, Currencies.USD);
            // A summary with one rebuy counts buy-ins of 10 × 2 = 20, and its 40 prize returns 40
            // / 20 = 2 buy-ins. Its hands count is copied and BuyinsCount stays 1.
            Assert.Equal((20.0, 2.0, 80, 1), (fromSummary.BuyIns, fromSummary.ReturnedBuyinsCount, fromSummary.HandsCount, fromSummary.BuyinsCount));
            // When the tournament info has no buy-in, the summary's prize is not added.
            Assert.Equal(0, new TournamentsWinData().Add(new PlayerTournamentSummary { Prize = 40 }, new TournamentInfo(), Currencies.USD).Prizes);
        }

        [Fact]
        public void PreflopRangeCollectsTheCellsOfHoleCards()
        {
            var group = new PreflopRangeGroupData { IntersectionRange = new PreflopRangeHoldem() };
            // Cells come from the hole cards with card order and suits normalised: AhKd is AKo,
            // 7c7d is 77, and KhAh, written king first, is AKs.
            group.AddPreflopHand(new PocketCards("AhKd").GetPreflopCellNmb(), 1);
            group.AddPreflopHand(new PocketCards("7c7d").GetPreflopCellNmb(), 2);
            group.AddPreflopHand(new PocketCards("KhAh").GetPreflopCellNmb(), new List<int> { 3, 4 });

            // HandsCount adds one for each single int and one per element of the list, 1 + 1 + 2 =
            // 4. The range string lists each hit cell once, in ascending cell number.
            Assert.Equal(("AKs,AKo,77", 4), (group.IntersectionRange.ToRangeString(), group.HandsCount));

            var saved = new PreflopRangeGroup { PreflopRange = group.IntersectionRange.Range };
            // A saved group built from that range hits 77 in other suits but not A2s, and a group
            // with no range hits nothing.
            Assert.Equal((true, false, false), (saved.HitsHand(new PocketCards("7h7s").GetPreflopCellNmb()), saved.HitsHand(new PocketCards("Ad2d").GetPreflopCellNmb()), new PreflopRangeGroup().HitsHand(0)));
            // Cells run from 0 to 168, so 169 raises an exception instead of returning false.
            Assert.Throws<InvalidOperationException>(() => saved.HitsHand(169));
        }

        [Fact]
        public void SeatsOfAParsedHandGetPositionsAndNextHandPositions()
        {
            Hand hand = CoreHands.ParseShowdown();
            Positions Pos(string nick) => hand.FindPlayer(nick).Position;

            // In the hand's player order, the four seats of the parsed hand are button, small
            // blind, big blind and cutoff.
            Assert.Equal(new[] { Positions.BTN, Positions.SB, Positions.BB, Positions.CO }, hand.Players.Select(x => x.Position));
            // For the next hand the button passes on: the small blind gets the button, the big
            // blind becomes the small blind, the cutoff becomes the big blind and the old button
            // becomes the cutoff.
            Assert.Equal(new[] { Positions.CO, Positions.BTN, Positions.SB, Positions.BB }, hand.Players.Select(x => x.EstimatedPositionInNextHand));
            Assert.Equal(Positions.CO, hand.PositionOfFirstRaiser);
            // IsInPosition takes the table size. The last case shows that heads-up the big blind
            // is not in position on the small blind.
            Assert.Equal((true, true, false, false), (Pos("Utg").IsInPosition(Pos("Hero"), 4), Pos("Hero").IsInPosition(Pos("Sb"), 4),
                Pos("Sb").IsInPosition(Pos("Btn"), 4), Positions.BB.IsInPosition(Positions.SB, 2)));
            // At six seats the same one-seat shift holds: MP1 becomes the big blind next hand and
            // the big blind becomes the small blind.
            Assert.Equal((Positions.BB, Positions.SB), (Positions.MP1.GetNextPosition(6), Positions.BB.GetNextPosition(6)));
        }

        [Fact]
        public void PreflopActionsBeforeAPlayerTellWhatHeFaced()
        {
            Hand hand = CoreHands.ParseShowdown();
            // The stamp is the first letter of each preflop action type before Hero's first
            // action, in order.
            string beforeHero = string.Concat(hand.StreetDatas[0].Actions.TakeWhile(x => x.Nickname != "Hero").Select(x => x.Type.ToString()[0]));

            // In the parsed hand, the actions before Hero give OneRaise.
            Assert.Equal(PreflopActionFacing.OneRaise, PreflopActionFacingHelper.ActionStampToPreflopActionFacing(beforeHero));
            // Each stamp maps to one facing, and a stamp that fits no pattern, such as a call
            // before a raise, gives Other.
            Assert.Equal(new[] { PreflopActionFacing.Unopened, PreflopActionFacing.BlindPostersOutOfQueue, PreflopActionFacing.OneLimper,
                    PreflopActionFacing.TwoOrMoreLimpers, PreflopActionFacing.RaiseAndOneCall, PreflopActionFacing.RaiseAndTwoOrMoreCalls,
                    PreflopActionFacing.TwoRaises, PreflopActionFacing.Other },
                new[] { "FFF", "FX", "FCF", "XC", "RFC", "RXC", "RR", "CR" }.Select(PreflopActionFacingHelper.ActionStampToPreflopActionFacing));
            // The helper's list of all facings leaves out Other.
            Assert.DoesNotContain(PreflopActionFacing.Other, PreflopActionFacingHelper.AllPreflopActionFacingExceptOther);
        }
    }
}
