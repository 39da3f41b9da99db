/*
 * Checks the replayer's model. ReplayerHandStatesBuilder turns one parsed hand into numbered
 * states carrying the pot, pot odds, board, and each seat's stack, bet and visible cards.
 * ChipHelper splits an amount into chips and the chips into heaps. ReplayerHandListFilter and
 * ReplayerHandListItem choose and describe hands for the list. The tests read the shared Showdown
 * hand and a walk hand from another game.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;
using ZenreVex.Replayer.Chips;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The states the replayer steps through, its pot in amounts or big blinds, its chips,
    /// and the hand list filter.
    /// </summary>
    public class ReplayerTests
    {
        /// <summary>
        /// Parsed once, when the class is first used, and shared by every test.
        /// </summary>
        private static readonly Hand Showdown = Hand.FromHandHistory(CoreHands.Showdown);

        [Fact]
        public void StatesFollowTheHandActionByAction()
        {
            List<ReplayerHandState> states = ReplayerHandStatesBuilder.Build(Showdown);
            // Blinds, 4 preflop actions, flop + 4, turn + 2, river + 2, the end.
            Assert.Equal(17, states.Count);
            Assert.Equal(Enumerable.Range(0, 17), states.Select(x => x.StateIndex));

            ReplayerHandState start = states[0];
            // The blinds of 0.5 and 1 are in the pot from the start; Hero has posted 1 from a
            // stack of 100.
            Assert.Equal(1.5, start.Pot);
            Assert.Equal(1, start.GetSeatState("Hero").BetAmount);
            Assert.Equal(99, start.GetSeatState("Hero").Stack);
            Assert.True(start.GetSeatState("Utg").IsActive);
            Assert.Equal(new[] { "Ah", "Kd" }, start.GetSeatState("Hero").Cards.Select(x => x.Abbreviation));
            // Hero's cards are visible from the first state; other players' cards only once they
            // are revealed.
            Assert.True(start.GetSeatState("Hero").IsCardsShown);
            Assert.False(start.GetSeatState("Utg").IsCardsShown);

            // Utg raised to 3: the button is to call 3 into 4.5, 40%.
            ReplayerHandState raised = states[1];
            Assert.Equal(ActionTypes.Raise, raised.GetSeatState("Utg").LastAction);
            Assert.Equal(4.5, raised.Pot);
            // Calling 3 into a pot of 4.5 gives 3 / (4.5 + 3) = 40%.
            Assert.Equal(3, raised.PotOdds.AmountToCall);
            Assert.Equal(40, raised.PotOdds.Odds, 6);
            Assert.True(states[2].GetSeatState("Btn").IsFolded);

            ReplayerHandState flop = states.First(x => x.Street == Streets.Flop);
            Assert.Equal(5, flop.StateIndex);
            // At a new street the bets are gathered in: InitialPot and Pot are both 6.5 and every
            // seat's bet is back at 0.
            Assert.Equal(6.5, flop.InitialPot);
            Assert.Equal(6.5, flop.Pot);
            Assert.Equal(3, flop.BoardCards.Count);
            Assert.All(flop.Seats, x => Assert.Equal(0, x.BetAmount));
            // The big blind is 1, so the pot in big blinds equals the amount.
            Assert.Equal(6.5, flop.PotInBB);
            Assert.Equal(5, states.First(x => x.Street == Streets.River).BoardCards.Count);

            ReplayerHandState end = states.Last();
            Assert.True(end.IsFinalState);
            // In the final state the pot is paid out: Hero ends on 150.5, 100.5 of it won, and Utg
            // is left with nothing.
            Assert.Equal(0, end.Pot);
            Assert.Equal(150.5, end.GetSeatState("Hero").Stack, 6);
            Assert.Equal(100.5, end.GetSeatState("Hero").AmountWon, 6);
            Assert.Equal(0, end.GetSeatState("Utg").Stack, 6);
            // Utg's cards are shown at the end, while the folded button's stay hidden.
            Assert.True(end.GetSeatState("Utg").IsCardsShown);
            Assert.False(end.GetSeatState("Btn").IsCardsShown);
        }

        [Fact]
        public void AmountsAreLaidOutAsChips()
        {
            var values = new List<ReplayerChip>
            {
                new ReplayerChip { Value = 1, FileName = "1d.png" },
                new ReplayerChip { Value = 5, FileName = "5d.png" },
                new ReplayerChip { Value = 25, FileName = "25d.png" },
            };
            // 37 comes out as 25 + 5 + 5 + 1 + 1, largest value first.
            List<ReplayerChip> chips = ChipHelper.GetChips(37, values);
            Assert.Equal(new double[] { 25, 5, 5, 1, 1 }, chips.Select(x => x.Value));
            // 0.5 is below the smallest chip, so no chips are given.
            Assert.Empty(ChipHelper.GetChips(0.5, values));

            // One value per heap, at most two chips in one; past the most heaps chips are not drawn.
            List<List<ReplayerChip>> heaps = ChipHelper.GetChipHeaps(chips, 10, 2);
            Assert.Equal(new[] { "25", "5 5", "1 1" }, heaps.Select(h => string.Join(" ", h.Select(x => x.Value))));
            // With three heaps of one chip each, the two 1 chips do not fit and are left out.
            List<List<ReplayerChip>> few = ChipHelper.GetChipHeaps(chips, 3, 1);
            Assert.Equal(new[] { "25", "5", "5" }, few.Select(h => string.Join(" ", h.Select(x => x.Value))));
            // Allowing zero heaps gives no heaps at all.
            Assert.Empty(ChipHelper.GetChipHeaps(chips, 0, 10));
        }

        [Fact]
        public void HandListFilterKeepsTableAndPlayerHands()
        {
            Hand walk = CoreHands.Walk("Hold'em No Limit ($0.50/$1.00 USD)");
            // Keeps only hands from the table of TableFilterHand.
            var filter = new ReplayerHandListFilter { FilterByTable = true, TableFilterHand = Showdown };
            Assert.True(filter.Hits(Showdown));
            Assert.False(filter.Hits(walk));

            // The player is matched by nickname and room; the same nickname in another room does
            // not match.
            var vpip = new ReplayerHandListFilter { FilterByPlayerVpip = true, Player = new NicknameRoom { Nickname = "Utg", Room = Rooms.PokerStars } };
            Assert.True(vpip.Hits(Showdown));
            Assert.False(vpip.Hits(walk));
            vpip.Player = new NicknameRoom { Nickname = "Utg", Room = Rooms.Pacific };
            Assert.False(vpip.Hits(Showdown));

            // Keeps hands where the player reached showdown; Btn folded before the flop, so the
            // hand is dropped for Btn.
            var showdowns = new ReplayerHandListFilter { FIlterByPlayerShowdowns = true, Player = new NicknameRoom { Nickname = "Utg", Room = Rooms.PokerStars } };
            Assert.True(showdowns.Hits(Showdown));
            showdowns.Player = new NicknameRoom { Nickname = "Btn", Room = Rooms.PokerStars };
            Assert.False(showdowns.Hits(Showdown));
        }

        [Fact]
        public void HandListItemsShowTheFocusedPlayersResult()
        {
            // Fromhand finds the focused player by nickname; an unknown name leaves FocusedPlayer
            // null.
            ReplayerHandListItem item = ReplayerHandListItem.Fromhand(Showdown, "Hero");
            Assert.True(item.HasShowdown);
            Assert.True(item.HeroDidVpip);
            Assert.Equal(Showdown.FinalPotSize, item.FinalPot);
            Assert.Equal(Showdown.FindPlayer("Hero").AmountWonInHand, item.HeroAmountWon);

            // A player who put nothing in voluntarily shows no winnings.
            ReplayerHandListItem btn = ReplayerHandListItem.Fromhand(Showdown, "Btn");
            Assert.False(btn.HeroDidVpip);
            Assert.Equal(0, btn.HeroAmountWon);
            Assert.Null(ReplayerHandListItem.Fromhand(Showdown, "Nobody").FocusedPlayer);
        }
    }
}
