/*
 * Tests PokerStarsLiveHhConverter, which writes a HandStateLive (initial seats, board and
 * per-street actions gathered during play) as hand history text. Each test reads that text back
 * with Hand.FromHandHistory and checks both the text and the resulting Hand. Live builds a base
 * preflop that the tests then change or extend, and Street turns (seat, type, amount) tuples into
 * one street's actions.
 */
using System;
using System.Linq;
using Xunit;
using ZenreVex.Live;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// A hand played live written as a PokerStars hand history, read back by the program's
    /// own parser.
    /// </summary>
    public class LiveHhTests
    {
        /// <summary>
        /// Ann is on the button in seat 0, Bob in the small blind for 0.5, and Hero in the big
        /// blind for 1. Seats here count from 0 but the text counts from 1, so Hero on seat 3 is
        /// written as Seat 4.
        /// </summary>
        private static HandStateLive Live(bool heroHasCards = true)
        {
            var state = new HandStateLive
            {
                InitialState = new InitialHandStateLive
                {
                    GameNumber = 77, StartDate = new DateTime(2020, 1, 31, 20, 5, 0), TableName = "Live 1", TableSize = 6,
                    DealerSeatNmb = 0, SBAmount = 0.5, BBAmount = 1, Heroname = "Hero",
                    Seats =
                    {
                        new InitialSeatStateLive { SeatNmb = 0, Nickname = "Ann", Stacksize = 100, PocketCards = new PocketCards("QcQd") },
                        new InitialSeatStateLive { SeatNmb = 1, Nickname = "Bob", Stacksize = 80, PostedSmallBlind = true },
                        new InitialSeatStateLive { SeatNmb = 3, Nickname = "Hero", Stacksize = 120, PostedBigBlind = true, IsHero = true, PocketCards = heroHasCards ? new PocketCards("AhKh") : null },
                    },
                },
            };
            // Ann raises to 3, Bob folds and Hero calls 2 more: a raise amount is the total, while
            // a call amount is only what is added.
            state.StreetActions.Add(Street(Streets.Preflop, (0, ActionTypes.Raise, 3), (1, ActionTypes.Fold, 0), (3, ActionTypes.Call, 2)));
            return state;
        }

        private static StreetActionsLive Street(Streets street, params (int seat, ActionTypes type, double amount)[] actions)
        {
            var result = new StreetActionsLive { Street = street };
            result.Actions.AddRange(actions.Select(x => new ActionDataLive { SeatNmb = x.seat, ActionType = x.type, Amount = x.amount }));
            return result;
        }

        [Fact]
        public void ShowdownHandIsWrittenSoThatTheParserReadsItBack()
        {
            HandStateLive state = Live();
            state.Board.Board = new Board("Kd7s2c5h9d");
            // The pot takes 3 + 3 + 0.5 preflop, 4 + 4 on the flop, nothing on the turn and 10 +
            // 10 on the river: 34.5 in all, which Hero wins.
            state.StreetActions.Add(Street(Streets.Flop, (3, ActionTypes.Check, 0), (0, ActionTypes.Bet, 4), (3, ActionTypes.Call, 4)));
            state.StreetActions.Add(Street(Streets.Turn, (3, ActionTypes.Check, 0), (0, ActionTypes.Check, 0)));
            state.StreetActions.Add(Street(Streets.River, (3, ActionTypes.Bet, 10), (0, ActionTypes.Call, 10)));

            string text = new PokerStarsLiveHhConverter().Convert(state);
            Hand hand = Hand.FromHandHistory(text);

            // Ann's raise to 3 is written as $2 over the $1 big blind.
            Assert.Contains("\nAnn: raises $2 to $3\n", text);
            Assert.Contains("\n*** SHOW DOWN ***\nAnn: shows [Qc Qd]\nHero collected $34.5 from pot", text);
            Assert.EndsWith("\nSeat 1: Ann mucked [Qc Qd]\nSeat 2: Bob folded\nSeat 4: Hero showed [Ah Kh] and won ($34.5)", text);
            Assert.Equal((77L, 1, "Hero", "AhKh"), (hand.GameNumber, hand.ButtonSeatNmb, hand.HeroPlayer.Nickname, hand.HeroPlayer.PocketCards.AbbreviationAhJs));
            Assert.Equal(("Kd7s2c5h9d", 34.5, true), (hand.Board, hand.FinalPotSize, hand.HasShowDown));
            // Ann put in 3 + 4 + 10 = 17 and Bob his 0.5 blind, and Hero wins 34.5 less his own
            // 17.
            Assert.Equal(new[] { ("Ann", -17.0), ("Bob", -0.5), ("Hero", 17.5) }, hand.Players.Select(x => (x.Nickname, x.AmountWonInHand)));
            // Blinds are not among the actions, and checks and folds have amount 0.
            Assert.Equal(new double[] { 3, 0, 2, 0, 4, 4, 0, 0, 10, 10 }, hand.GetAllActions().Select(x => x.Amount));
        }

        [Fact]
        public void ShortAllinWinsOnlyTheMainPotAndTheSidePotGoesToTheBestOtherHand()
        {
            HandStateLive state = Live();
            // Bob has only 10 behind and aces, Hero kings and Ann queens, on a board that pairs
            // none of them.
            state.InitialState.Seats[1].Stacksize = 10;
            state.InitialState.Seats[1].PocketCards = new PocketCards("AsAc");
            state.InitialState.Seats[2].PocketCards = new PocketCards("KsKc");
            state.Board.Board = new Board("2c7d9hJs3h");
            // Bob now calls 2.5 to complete his 0.5 blind to 3.
            state.StreetActions[0].Actions[1] = new ActionDataLive { SeatNmb = 1, ActionType = ActionTypes.Call, Amount = 2.5 };
            // Bob's 7 on the flop puts his whole 10 in, and Hero and Ann match it: a main pot of
            // 30 that Bob can win.
            state.StreetActions.Add(Street(Streets.Flop, (1, ActionTypes.Bet, 7), (3, ActionTypes.Call, 7), (0, ActionTypes.Call, 7)));
            // The 20 each from Ann and Hero forms a side pot of 40 that only they contest.
            state.StreetActions.Add(Street(Streets.Turn, (3, ActionTypes.Check, 0), (0, ActionTypes.Bet, 20), (3, ActionTypes.Call, 20)));
            state.StreetActions.Add(Street(Streets.River, (3, ActionTypes.Check, 0), (0, ActionTypes.Check, 0)));

            string text = new PokerStarsLiveHhConverter().Convert(state);
            Hand hand = Hand.FromHandHistory(text);

            Assert.Contains("\nBob collected $30 from pot\nHero collected $40 from pot", text);
            // Ann loses 3 + 7 + 20 = 30, Bob wins 30 less his 10, and Hero wins 40 less his 30.
            Assert.Equal(new[] { -30.0, 20, 10 }, hand.Players.Select(x => x.AmountWonInHand));
        }

        [Fact]
        public void HandEndingWithAFoldReturnsTheUncalledBetWithoutShowdown()
        {
            HandStateLive state = Live();
            // Hero folds instead of calling, so Ann's raise is never matched.
            state.StreetActions[0].Actions[2] = new ActionDataLive { SeatNmb = 3, ActionType = ActionTypes.Fold };

            string text = new PokerStarsLiveHhConverter().Convert(state);
            Hand hand = Hand.FromHandHistory(text);

            // Ann's 3 less the 1 Hero matched leaves $2 returned, and the pot is 0.5 + 1 + 1 =
            // 2.5.
            Assert.Contains("\nUncalled bet ($2) returned to Ann\nAnn collected $2.5 from pot\n*** SUMMARY ***\nTotal pot $2.5 | Rake $0\nSeat 1: Ann collected ($2.5)", text);
            Assert.DoesNotContain("Board", text);
            Assert.Equal((false, 2.5), (hand.HasShowDown, hand.FinalPotSize));
            // Ann nets 2.5 - 1 = 1.5, Bob loses his small blind, and Hero his big blind.
            Assert.Equal(new[] { 1.5, -0.5, -1 }, hand.Players.Select(x => x.AmountWonInHand));
        }

        [Fact]
        public void HandWithoutBlindsOrHerosCardsCannotBeWritten()
        {
            // Convert throws when the hero has no hole cards.
            Assert.Throws<InvalidOperationException>(() => new PokerStarsLiveHhConverter().Convert(Live(heroHasCards: false)));

            HandStateLive noBlind = Live();
            // Without a posted small blind, the text cannot be written either.
            noBlind.InitialState.Seats[1].PostedSmallBlind = false;
            Assert.Throws<InvalidOperationException>(() => new PokerStarsLiveHhConverter().Convert(noBlind));
        }
    }
}
