/*
 * Checks how live hands come from side programs. DynamicMessagesCollector reads the table handle
 * after HANDLE= as hexadecimal and keeps a message sequence per table, numbered overall and per
 * table. DynamicHandHelperHh and DynamicHandHelperPartyCaption turn a message into a Hand, or into
 * null. TableDynamicHandsFlow keeps one table's snapshots of its current game and notes the hero's
 * fold. The IHeronameProvider classes defined here fix the nickname each test offers as the hero.
 */
using System;
using System.Linq;
using ZenreVex.Database;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The side programs' messages gathered by table and made into hands; the live
    /// hands of a table in order, with the hero's fold.
    /// </summary>
    public class LiveMessageTests
    {
        /// <summary>
        /// Answers a name that is not in the sample hand.
        /// </summary>
        private class FixedHeroname : IHeronameProvider
        {
            public string GetHeroname() => "Me";
        }

        [Fact]
        public void MessagesAreNumberedOverallAndByTable()
        {
            var collector = new DynamicMessagesCollector();
            // The handle comes back through the out parameter; "1F" read as hexadecimal is 0x1F.
            DynamicMessagesSequence first = collector.Add(SideSoftware.PartyCaption, "HANDLE=1F\r\nDealt to A", out IntPtr table);
            Assert.Equal(new IntPtr(0x1F), table);
            Assert.Equal(1, first.IndexOverall);
            Assert.Equal(1, first.IndexOnTable);
            Assert.Equal(SideSoftware.PartyCaption, first.SideSoftware);

            // A second table starts its own count at 1 while the overall count goes on to 2.
            DynamicMessagesSequence other = collector.Add(SideSoftware.PartyCaption, "HANDLE=2A\r\nx", out IntPtr otherTable);
            Assert.Equal(new IntPtr(0x2A), otherTable);
            Assert.Equal(2, other.IndexOverall);
            Assert.Equal(1, other.IndexOnTable);

            DynamicMessagesSequence second = collector.Add(SideSoftware.PartyCaption, "HANDLE=1F\r\nDealt to B", out _);
            Assert.Equal(3, second.IndexOverall);
            Assert.Equal(2, second.IndexOnTable);
            // The returned sequence holds every message of its table so far, in arrival order.
            Assert.Equal(new[] { "HANDLE=1F\r\nDealt to A", "HANDLE=1F\r\nDealt to B" }, second.Messages);

            // A message without a handle gives null and IntPtr.Zero.
            Assert.Null(collector.Add(SideSoftware.PartyCaption, "no handle", out IntPtr none));
            Assert.Equal(IntPtr.Zero, none);
        }

        [Theory]
        [InlineData(SideSoftware.PartyCaption, Rooms.PartyPoker)]
        [InlineData(SideSoftware.StarsHelper, Rooms.PokerStars)]
        [InlineData(SideSoftware.TableOptimizer, Rooms.PokerStars)]
        [InlineData(SideSoftware.PacificCaption2, Rooms.Pacific)]
        [InlineData(SideSoftware.MPNTools, Rooms.Microgaming)]
        [InlineData(SideSoftware.WPNTools, Rooms.WinningPokerNetwork)]
        public void SideProgramsWorkWithTheirRooms(SideSoftware sideSoftware, Rooms room)
        {
            // Each side program maps to one room; two of them share PokerStars.
            Assert.Equal(room, DynamicMessagesCollector.GetRoom(sideSoftware));
        }

        [Fact]
        public void HandHistoryMessageBecomesLiveHand()
        {
            var helper = new DynamicHandHelperHh(Rooms.PokerStars, SideSoftware.StarsHelper, new FixedHeroname());
            Hand hand = helper.OnReceived("HANDLE=2A\r\n" + CoreHands.Showdown);
            Assert.NotNull(hand);
            Assert.Equal(new IntPtr(0x2A), hand.TableHwnd);
            Assert.Equal(SideSoftware.StarsHelper, hand.SideSoftware);
            // The provider answers "Me", yet the hand's hero is "Hero", the name taken from the
            // hand text.
            Assert.Equal("Hero", hand.Heroname);
            Assert.False(hand.IsInInitialState);
            Assert.True(hand.IsDynamic);
            // The dynamic id is the text before the first line break, handle included.
            Assert.Equal("HANDLE=2A", helper.GetHandDynamicId("HANDLE=2A\r\n" + CoreHands.Showdown));

            // Without a handle, or with text that is not a hand history, OnReceived returns null
            // rather than throwing.
            Assert.Null(helper.OnReceived(CoreHands.Showdown));
            Assert.Null(helper.OnReceived("HANDLE=2A\r\nnot a hand history"));
        }

        private class KnownHero : IHeronameProvider
        {
            public string GetHeroname() => "Hero";
        }

        private class NoRegulars : IRegHelper
        {
            public bool IsReg(NicknameRoom player) => false;
        }

        [Fact]
        public void LiveHandWithoutDealtLineFindsHeroByKnownName()
        {
            // The hand as written before the hero's cards are shown: no "Dealt to" line.
            string[] lines = CoreHands.Showdown.Split('\n');
            // Cuts the text at the button's fold and drops the dealt lines, leaving a hand still
            // in progress.
            string running = string.Join("\n", lines.TakeWhile(x => !x.StartsWith("Btn: folds")).Where(x => !x.StartsWith("Dealt to")));
            Hand hand = new DynamicHandHelperHh(Rooms.PokerStars, SideSoftware.StarsHelper, new KnownHero()).OnReceived("HANDLE=2A\r\n" + running);
            // With no dealt line, parsing finds no HeroPlayer.
            Assert.Null(hand.HeroPlayer);

            // Process sets HeroPlayerByConfig to the player the provider names; NoRegulars marks
            // nobody as a regular.
            hand.Process(new NoRegulars());
            Assert.Equal("Hero", hand.HeroPlayerByConfig?.Nickname);
            Assert.Null(hand.HeroPlayerSitOuted);
        }

        [Fact]
        public void PartyCaptionMessagesWithoutDealAreNoHands()
        {
            var helper = new DynamicHandHelperPartyCaption(new FixedHeroname(), null);
            // A PartyCaption message with a game number and seats but no deal gives no hand.
            Assert.Null(helper.OnReceived("HANDLE=1F\r\n#Game No : 1\r\nSeat 1: A"));
            Assert.Equal("HANDLE=1F", helper.GetHandDynamicId("HANDLE=1F\r\nrest"));
        }

        [Fact]
        public void HeroOfLastHandNamesHeroOfItsRoom()
        {
            Hand hand = Hand.FromHandHistory(CoreHands.Showdown);
            // OnHand is static and records the hand's hero; a provider created afterwards for that
            // room reads it back.
            LastHeronameProvider.OnHand(hand);
            Assert.Equal("Hero", new LastHeronameProvider(Rooms.PokerStars).GetHeroname());
        }

        [Fact]
        public void ExpirableSetForgetsOldItems()
        {
            // The lifetime is 30 ms, and the sleep below waits twice that before the last check.
            var set = new ExpirableHashSet<long>(TimeSpan.FromMilliseconds(30));
            set.AddExpirable(5);
            Assert.True(set.Contains(5));
            Assert.False(set.Contains(6));
            System.Threading.Thread.Sleep(60);
            // An item older than its lifetime is no longer contained.
            Assert.False(set.Contains(5));
        }

        [Fact]
        public void TableFlowKeepsSnapshotsOfCurrentGameAndHerosFold()
        {
            var flow = new TableDynamicHandsFlow();
            Hand first = Hand.FromHandHistory(CoreHands.Showdown);
            // Both snapshots of the game name their hero through HeroPlayerByConfig, the player
            // the fold check looks at.
            first.HeroPlayerByConfig = first.HeroPlayer;
            flow.OnDynamicHandReceived(first);
            Assert.Same(first, flow.GetLastHand());
            Assert.True(flow.IsHandLast(first));
            Assert.False(flow.IsHerosFoldHappened);
            // The game number of the first hand becomes the flow's current game.
            Assert.Equal(first.GameNumber, flow.СurrentGamenumber);

            Hand folded = Hand.FromHandHistory(CoreHands.Showdown);
            folded.HeroPlayerByConfig = folded.HeroPlayer;
            folded.HeroPlayer.IsFolded = true;
            flow.OnDynamicHandReceived(folded);
            // A later snapshot of the same game with the hero folded sets the fold flag and
            // becomes the last hand, so the earlier one is no longer last.
            Assert.True(flow.IsHerosFoldHappened);
            Assert.False(flow.IsHandLast(first));

            // A new game drops the old snapshots and the fold.
            Hand next = CoreHands.Walk("Hold'em No Limit ($0.50/$1.00 USD)");
            flow.OnDynamicHandReceived(next);
            Assert.False(flow.IsHerosFoldHappened);
            Assert.Same(next, flow.GetLastHand());
        }
    }
}
