/*
 * Tests BoardToMaskConverter, which turns a board into one flag mask per street. Also tests
 * BetSizingHelper, which decides whether an action took a bet-sizing option (case) or could have
 * taken it (opportunity). The shared hand comes from CoreHands.ParseShowdown, and Action picks one
 * of its actions by street, player and type. Option builds a pot-relative option with an unlimited
 * stack range, which a test may adjust. Flop builds a mask straight from a board string.
 */
using System;
using System.Linq;
using Xunit;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Board texture masks and the matching of actions against bet-sizing options.
    /// </summary>
    public class BoardAndSizingTests
    {
        /// <summary>
        /// One parsed hand is shared by every test. Its board and actions are what all the expected
        /// values here rest on.
        /// </summary>
        private static readonly Hand Hand = CoreHands.ParseShowdown();

        /// <summary>
        /// Single throws if the hand has none or several such actions, which fails the test early.
        /// </summary>
        private static ActionInHand Action(Streets street, string nickname, ActionTypes type) =>
            Hand.GetAllActions().Single(x => x.Street == street && x.Nickname == nickname && x.Type == type);

        private static BetSizingOption Option(ActionTypes type, HandStage stage, double left, double right, Action<BetSizingOption> set = null)
        {
            // ToPot and an unlimited stack range leave only type, stage and amount range to decide
            // a match. The optional setter runs last so it can override any of these.
            var option = new BetSizingOption { ActionType = type, HandStage = stage, AmountRange = new Range(left, right), StacksizeToXRange = Range.ZeroToInf, ToPot = true };
            set?.Invoke(option);
            return option;
        }

        private static FlopBoard Flop(string board) => BoardToMaskConverter.GetFlopMask(new Board(board));

        [Fact]
        public void MasksOfAParsedHandsBoardDescribeEachStreet()
        {
            var board = new Board(Hand.Board);

            // The masks of the parsed hand are compared whole, so any extra or missing flag fails.
            Assert.Equal(FlopBoard.HighCardK | FlopBoard.SecondCard72 | FlopBoard.ThirdCard72 | FlopBoard.AllThreeCardsOfDifferrentSuit, BoardToMaskConverter.GetFlopMask(board));
            Assert.Equal(TurnBoard.TurnCard72 | TurnBoard.HighCardK | TurnBoard.SecondCard72 | TurnBoard.FourDifferentSuitOnBoard | TurnBoard.AtLeast2CardsWith1Gap, BoardToMaskConverter.GetTurnMask(board));
            Assert.Equal(RiverBoard.RiverCard9 | RiverBoard.HighCardK | RiverBoard.SecondCard9, BoardToMaskConverter.GetRiverMask(board));
            // A board of only three cards gives an empty turn mask.
            Assert.Equal((TurnBoard)0, BoardToMaskConverter.GetTurnMask(new Board("Ks7h2c")));
        }

        [Fact]
        public void FlopMaskTellsPairsTripsAndGaps()
        {
            const FlopBoard straightness = FlopBoard.AllThreeCardsInARow | FlopBoard.CardsAreInARow1Gap | FlopBoard.CardsAreInARow2Gap | FlopBoard.AnyTwoCardsAreConnected | FlopBoard.TwoCardsAreGapped;

            // KsKh5s is paired above the third card and has two spades, and no straightness flag
            // is set.
            Assert.Equal(FlopBoard.HighCardK | FlopBoard.SecondCard72 | FlopBoard.BoardPairedAboveThirdCard | FlopBoard.ExactlyTwoCardsOfOneSuit, Flop("KsKh5s"));
            // With 5s5hKc the pair is below the third card, the King.
            Assert.Equal(FlopBoard.BoardPairedBelowThirdCard, Flop("5s5hKc") & (FlopBoard.BoardPairedBelowThirdCard | FlopBoard.BoardPairedAboveThirdCard));
            // Trips give ThreeOnBoard and different suits but no pair flag.
            Assert.Equal(FlopBoard.HighCard8 | FlopBoard.ThreeOnBoard | FlopBoard.AllThreeCardsOfDifferrentSuit, Flop("8s8h8c"));
            // Three cards in a row, 9 8 7, also count as connected, but they set no gap flag.
            Assert.Equal(FlopBoard.AllThreeCardsInARow | FlopBoard.AnyTwoCardsAreConnected, Flop("9h8h7h") & straightness);
            // 9 8 6 has one gap in total: 9 and 8 are connected, while 8 and 6 are gapped.
            Assert.Equal(FlopBoard.CardsAreInARow1Gap | FlopBoard.AnyTwoCardsAreConnected | FlopBoard.TwoCardsAreGapped, Flop("9h8d6c") & straightness);
            // T 8 6 has two gaps in total, and no two of its cards are connected.
            Assert.Equal(FlopBoard.CardsAreInARow2Gap | FlopBoard.TwoCardsAreGapped, Flop("Th8d6c") & straightness);
        }

        [Fact]
        public void TurnAndRiverMasksCountRankPatternsSuitsAndRuns()
        {
            TurnBoard wheel = BoardToMaskConverter.GetTurnMask(new Board("As2d3c4h"));
            RiverBoard river = BoardToMaskConverter.GetRiverMask(new Board("9h8h2c7dTh"));

            // HasFlag with a combined value needs every bit to be set. The ace counts low, so A 2
            // 3 4 is four in a row.
            Assert.True(wheel.HasFlag(TurnBoard.AllFourCardsInRow | TurnBoard.AtLeast2CardsWith1Gap | TurnBoard.FourDifferentSuitOnBoard | TurnBoard.HighCardA));
            // One pair plus two other ranks gives the pattern xxyz, and the 9 of hearts is the
            // third heart.
            Assert.Equal(TurnBoard.xxyz | TurnBoard.TurnCard9 | TurnBoard.HighCardQ | TurnBoard.SecondCard9 | TurnBoard.TurnIsTheThirdCardOfSuit, BoardToMaskConverter.GetTurnMask(new Board("QhQd5h9h")));
            // The T is above every earlier card, completes the run 7 to T, and is the third heart.
            Assert.True(river.HasFlag(RiverBoard.RiverCardT | RiverBoard.RiverIsOvercard | RiverBoard.ThirdCardToFlush | RiverBoard.FourCardsInARow | RiverBoard.HighCardT | RiverBoard.SecondCard9));
            // Four in a row does not yet make a straight on the board.
            Assert.False(river.HasFlag(RiverBoard.StraightOnBoard));
        }

        [Fact]
        public void TakenSizingMatchesTheActionOrForCallsTheBetFacedAndItsAllinFlags()
        {
            ActionInHand raise = Action(Streets.Flop, "Hero", ActionTypes.Raise), call = Action(Streets.Flop, "Utg", ActionTypes.Call);
            ActionInHand shove = Action(Streets.River, "Hero", ActionTypes.Bet), bet = Action(Streets.Turn, "Hero", ActionTypes.Bet);

            // Hero's flop raise falls inside 0.8 to 0.9 of the pot but not inside 0.9 to 1.2. The
            // same range fails for the Preflop stage.
            Assert.True(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Postflop, 0.8, 0.9), raise.Player));
            Assert.False(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Postflop, 0.9, 1.2), raise.Player));
            Assert.False(BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Preflop, 0.8, 0.9), raise.Player));
            // A call is sized by the bet it faced, so the call against Hero's raise matches the
            // same 0.8 to 0.9 range.
            Assert.True(BetSizingHelper.ActionHitCase(call, Option(ActionTypes.Call, HandStage.Postflop, 0.8, 0.9), call.Player));

            // The river bet is all-in, so IsAllin matches it but not the turn bet, and NotAllin
            // excludes it.
            Assert.True(BetSizingHelper.ActionHitCase(shove, Option(ActionTypes.Bet, HandStage.Postflop, 0, 1, x => x.IsAllin = true), shove.Player));
            Assert.False(BetSizingHelper.ActionHitCase(bet, Option(ActionTypes.Bet, HandStage.Postflop, 0, 1, x => x.IsAllin = true), bet.Player));
            Assert.False(BetSizingHelper.ActionHitCase(shove, Option(ActionTypes.Bet, HandStage.Postflop, 0, 1, x => x.NotAllin = true), shove.Player));
        }

        [Fact]
        public void OpportunityNeedsTheSizeToHaveBeenAvailable()
        {
            ActionInHand check = Action(Streets.Flop, "Hero", ActionTypes.Check), lastCall = Action(Streets.River, "Utg", ActionTypes.Call);
            // Sets the amount to be counted in big blinds instead of as a share of the pot.
            Action<BetSizingOption> inBB = x => (x.ToPot, x.InBB) = (false, true);

            // At Hero's flop check, a bet from 1 to 47 big blinds was possible.
            Assert.Equal(new Range(1, 47), BetSizingHelper.GetPossibleAmountRange(check, Option(ActionTypes.Bet, HandStage.Postflop, 40, 60, inBB), Hand));
            Assert.True(BetSizingHelper.ActionHitOpp(check, Option(ActionTypes.Bet, HandStage.Postflop, 40, 60, inBB), check.Player, Hand));
            // A range of 48 to 60 lies wholly above 47, so there was no opportunity.
            Assert.False(BetSizingHelper.ActionHitOpp(check, Option(ActionTypes.Bet, HandStage.Postflop, 48, 60, inBB), check.Player, Hand));
            Assert.False(BetSizingHelper.ActionHitOpp(lastCall, Option(ActionTypes.Raise, HandStage.Postflop, 0, 100), lastCall.Player, Hand));
        }

        [Fact]
        public void OptionsWithoutAUnitOrForAChecksSizeAreRejected()
        {
            ActionInHand raise = Action(Streets.Flop, "Hero", ActionTypes.Raise);

            // An option with neither ToPot nor InBB has no unit and is rejected.
            Assert.Throws<ArgumentException>(() => BetSizingHelper.ActionHitCase(raise, Option(ActionTypes.Raise, HandStage.Postflop, 0, 1, x => x.ToPot = false), raise.Player));
            // A check has no size, so asking for its possible amounts throws.
            Assert.Throws<InvalidOperationException>(() => BetSizingHelper.GetPossibleAmountRange(raise, Option(ActionTypes.Check, HandStage.Postflop, 0, 1), Hand));
        }
    }
}
