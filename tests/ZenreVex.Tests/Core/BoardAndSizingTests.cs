using System;
using System.Linq;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Job 2: board texture masks and the matching of actions against bet-sizing options.
    /// </summary>
    public class BoardAndSizingTests
    {
        private static readonly Hand Hand = CoreHands.ParseShowdown();

        private static ActionInHand Action(Streets street, string nickname, ActionTypes type) =>
            Hand.GetAllActions().Single(x => x.Street == street && x.Nickname == nickname && x.Type == type);

        private static BetSizingOption Option(ActionTypes type, HandStage stage, double left, double right) => new BetSizingOption
        {
            ActionType = type,
            HandStage = stage,
            AmountRange = new Range(left, right),
            StacksizeToXRange = Range.ZeroToInf,
            ToPot = true,
        };

        [Fact]
        public void MasksOfAParsedHandsBoardDescribeEachStreet()
        {
            var board = new Board(Hand.Board);

            Assert.Equal(FlopBoard.HighCardK | FlopBoard.SecondCard72 | FlopBoard.ThirdCard72 | FlopBoard.AllThreeCardsOfDifferrentSuit,
                BoardToMaskConverter.GetFlopMask(board));
            Assert.Equal(TurnBoard.TurnCard72 | TurnBoard.HighCardK | TurnBoard.SecondCard72 | TurnBoard.FourDifferentSuitOnBoard | TurnBoard.AtLeast2CardsWith1Gap,
                BoardToMaskConverter.GetTurnMask(board));
            Assert.Equal(RiverBoard.RiverCard9 | RiverBoard.HighCardK | RiverBoard.SecondCard9,
                BoardToMaskConverter.GetRiverMask(board));
            Assert.Equal((TurnBoard)0, BoardToMaskConverter.GetTurnMask(new Board("Ks7h2c")));
        }

        [Fact]
        public void PairedAndTripsFlopsTellWhereThePairIs()
        {
            FlopBoard above = BoardToMaskConverter.GetFlopMask(new Board("KsKh5s"));
            FlopBoard below = BoardToMaskConverter.GetFlopMask(new Board("5s5hKc"));
            FlopBoard trips = BoardToMaskConverter.GetFlopMask(new Board("8s8h8c"));

            Assert.Equal(FlopBoard.HighCardK | FlopBoard.SecondCard72 | FlopBoard.BoardPairedAboveThirdCard | FlopBoard.ExactlyTwoCardsOfOneSuit, above);
            Assert.True(below.HasFlag(FlopBoard.BoardPairedBelowThirdCard));
            Assert.False(below.HasFlag(FlopBoard.BoardPairedAboveThirdCard));
            Assert.Equal(FlopBoard.HighCard8 | FlopBoard.ThreeOnBoard | FlopBoard.AllThreeCardsOfDifferrentSuit, trips);
        }

        [Fact]
        public void FlopConnectednessFollowsTheGapsBetweenRanks()
        {
            FlopBoard inARow = BoardToMaskConverter.GetFlopMask(new Board("9h8h7h"));
            FlopBoard oneGap = BoardToMaskConverter.GetFlopMask(new Board("9h8d6c"));
            FlopBoard twoGaps = BoardToMaskConverter.GetFlopMask(new Board("Th8d6c"));

            Assert.True(inARow.HasFlag(FlopBoard.AllThreeCardsInARow | FlopBoard.AnyTwoCardsAreConnected | FlopBoard.AllThreeCardsOfOneSuit));
            Assert.True(oneGap.HasFlag(FlopBoard.CardsAreInARow1Gap | FlopBoard.AnyTwoCardsAreConnected | FlopBoard.TwoCardsAreGapped));
            Assert.False(oneGap.HasFlag(FlopBoard.AllThreeCardsInARow));
            Assert.Equal(FlopBoard.CardsAreInARow2Gap | FlopBoard.TwoCardsAreGapped,
                twoGaps & (FlopBoard.AllThreeCardsInARow | FlopBoard.CardsAreInARow1Gap | FlopBoard.CardsAreInARow2Gap | FlopBoard.AnyTwoCardsAreConnected | FlopBoard.TwoCardsAreGapped));
        }

        [Fact]
        public void TurnAndRiverMasksCountRankPatternsSuitsAndRuns()
        {
            TurnBoard wheel = BoardToMaskConverter.GetTurnMask(new Board("As2d3c4h"));
            TurnBoard pairedFlush = BoardToMaskConverter.GetTurnMask(new Board("QhQd5h9h"));
            RiverBoard river = BoardToMaskConverter.GetRiverMask(new Board("9h8h2c7dTh"));

            Assert.True(wheel.HasFlag(TurnBoard.AllFourCardsInRow | TurnBoard.AtLeast2CardsWith1Gap | TurnBoard.FourDifferentSuitOnBoard | TurnBoard.HighCardA));
            Assert.Equal(TurnBoard.xxyz | TurnBoard.TurnCard9 | TurnBoard.HighCardQ | TurnBoard.SecondCard9 | TurnBoard.TurnIsTheThirdCardOfSuit, pairedFlush);
            Assert.True(river.HasFlag(RiverBoard.RiverCardT | RiverBoard.RiverIsOvercard | RiverBoard.ThirdCardToFlush | RiverBoard.FourCardsInARow | RiverBoard.HighCardT | RiverBoard.SecondCard9));
            Assert.False(river.HasFlag(RiverBoard.StraightOnBoard));
        }

        [Fact]
        public void TakenSizingMatchesTheActionOrForCallsTheBetFaced()
        {
            ActionInHand raise = Action(Streets.Flop, "Hero", ActionTypes.Raise);
            ActionInHand call = Action(Streets.Flop, "Utg", ActionTypes.Call);

            Assert.True(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Postflop, 0.8, 0.9), raise.Player));
            Assert.False(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Postflop, 0.9, 1.2), raise.Player));
            Assert.False(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Preflop, 0.8, 0.9), raise.Player));
            Assert.True(BetSizingHelper.ActionHitCase(call, Option(ActionTypes.Call, HandStage.Postflop, 0.8, 0.9), call.Player));
        }

        [Fact]
        public void AllinFlagsSelectOrRejectActionsThatPutTheStackIn()
        {
            ActionInHand shove = Action(Streets.River, "Hero", ActionTypes.Bet);
            BetSizingOption allin = Option(ActionTypes.Bet, HandStage.Postflop, 0, 1);
            allin.IsAllin = true;
            BetSizingOption notAllin = Option(ActionTypes.Bet, HandStage.Postflop, 0, 1);
            notAllin.NotAllin = true;

            Assert.True(BetSizingHelper.ActionHitCase(shove, allin, shove.Player));
            Assert.False(BetSizingHelper.ActionHitCase(shove, notAllin, shove.Player));
            Assert.False(BetSizingHelper.ActionHitCase(Action(Streets.Turn, "Hero", ActionTypes.Bet), allin, shove.Player));
        }

        [Fact]
        public void OpportunityNeedsTheSizeToHaveBeenAvailable()
        {
            ActionInHand check = Action(Streets.Flop, "Hero", ActionTypes.Check);
            BetSizingOption bigBet = Option(ActionTypes.Bet, HandStage.Postflop, 40, 60);
            bigBet.ToPot = false;
            bigBet.InBB = true;
            BetSizingOption hugeBet = Option(ActionTypes.Bet, HandStage.Postflop, 48, 60);
            hugeBet.ToPot = false;
            hugeBet.InBB = true;

            Assert.Equal(new Range(1, 47), BetSizingHelper.GetPossibleAmountRange(check, bigBet, Hand));
            Assert.True(BetSizingHelper.ActionHitOpp(check, bigBet, check.Player, Hand));
            Assert.False(BetSizingHelper.ActionHitOpp(check, hugeBet, check.Player, Hand));

            ActionInHand lastCall = Action(Streets.River, "Utg", ActionTypes.Call);
            Assert.False(BetSizingHelper.ActionHitOpp(lastCall, Option(ActionTypes.Raise, HandStage.Postflop, 0, 100), lastCall.Player, Hand));
        }

        [Fact]
        public void OptionsWithoutAUnitOrForAChecksSizeAreRejected()
        {
            ActionInHand raise = Action(Streets.Flop, "Hero", ActionTypes.Raise);
            BetSizingOption noUnit = Option(ActionTypes.Raise, HandStage.Postflop, 0, 1);
            noUnit.ToPot = false;

            Assert.Throws<ArgumentException>(() => BetSizingHelper.ActionHitCase(raise, noUnit, raise.Player));
            Assert.Throws<InvalidOperationException>(() => BetSizingHelper.GetPossibleAmountRange(raise, Option(ActionTypes.Check, HandStage.Postflop, 0, 1), Hand));
        }
    }
}
