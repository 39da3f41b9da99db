/*
 * Each test parses a hand history into a Hand and builds a ShowdownHudInfo from it. The first
 * checks the board, the single opponent's seat and cards, and the all-in equity of both players.
 * The second checks a full-board showdown, a walk that has no showdown info, and null input.
 */
using System;
using Xunit;
using ZenreVex.Hud.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The showdown panels show the opponents' cards with their all-in equity.
    /// </summary>
    public class TableHudTests
    {
        /// <summary>
        /// This hand is shared: the report-row test in BuildStatsTests imports it as well, so
        /// changing its stacks, cards or pot changes that test's expected -100 and 183.23.
        /// </summary>
        internal const string FlopAllin = @"PokerStars Hand #200000000003:  Hold'em No Limit ($0.50/$1.00 USD) - 2020/01/31 20:05:00 ET
Table 'Gamma' 6-max Seat #1 is the button
Seat 1: Btn ($100 in chips)
Seat 2: Hero ($100 in chips)
Seat 3: Vill ($100 in chips)
Hero: posts small blind $0.50
Vill: posts big blind $1
*** HOLE CARDS ***
Dealt to Hero [Ah Ad]
Btn: folds
Hero: raises $2 to $3
Vill: calls $2
*** FLOP *** [2c 7d 9h]
Hero: bets $97 and is all-in
Vill: calls $97 and is all-in
*** TURN *** [2c 7d 9h] [Ks]
*** RIVER *** [2c 7d 9h Ks] [3s]
*** SHOW DOWN ***
Hero: shows [Ah Ad] (a pair of Aces)
Vill: shows [Kc Kh] (three of a kind, Kings)
Vill collected $200 from pot
*** SUMMARY ***
Total pot $200 | Rake $0";

        [Fact]
        public void ShowdownShowsOpponentsWithEquityOfBoardWhenBettingEnded()
        {
            Hand hand = Hand.FromHandHistory(FlopAllin);
            ShowdownHudInfo info = ShowdownHudInfo.FromHand(hand);
            // The board is the flop, turn and river cards joined with no separators.
            Assert.Equal("2c7d9hKs3s", info.Board);
            Assert.Same(hand, info.Hand);
            // Only Vill becomes a seat info: Btn folded, and Hero, though he showed, is not among
            // the opponents.
            ShowdownSeatHudInfo seat = Assert.Single(info.SeatInfos);
            Assert.Equal("Vill", seat.Nickname);
            Assert.Equal(3, seat.SeatNmb);
            Assert.Equal("KcKh", seat.Cards.AbbreviationAhJs);
            // Kings need one of two kings in the turn and river, without an ace beside it.
            Assert.Equal(8.38, seat.AllinEquity.Value, 2);
            // Hero's chance is the complement of the Kings' equity: 100 - 8.38 = 91.62.
            Assert.Equal(91.62, hand.HeroPlayer.WinAllInChance.Value, 2);
        }

        [Fact]
        public void ShowdownOnFullBoardAndHandsWithoutShownCards()
        {
            ShowdownSeatHudInfo seat = Assert.Single(ShowdownHudInfo.FromHand(CoreHands.ParseShowdown()).SeatInfos);
            Assert.Equal("QcQd", seat.Cards.AbbreviationAhJs);
            // With the full board already dealt, the shown Queens' all-in equity comes out as
            // exactly 0.
            Assert.Equal(0, seat.AllinEquity.Value);

            // A walk has no showdown, so FromHand returns null rather than an empty info, while a
            // null hand throws.
            Assert.Null(ShowdownHudInfo.FromHand(CoreHands.Walk("Hold'em No Limit ($0.50/$1.00 USD)")));
            Assert.Throws<ArgumentNullException>(() => ShowdownHudInfo.FromHand(null));
        }
    }
}
