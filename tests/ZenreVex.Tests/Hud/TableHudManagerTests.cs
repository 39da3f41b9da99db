using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using Gurock.SmartInspect;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// One table's HUD manager takes the live hands in order and skips them on the hero's
    /// fold and, when so set, away from the hero's turn. (Its licence gate sits in CreateHud, whose
    /// body names WPF types, so this test host can't run it.)
    /// </summary>
    [Collection("CoreState")]
    public class TableHudManagerTests : IDisposable
    {
        private readonly CoreHands.TempWorkDir _dir = new CoreHands.TempWorkDir();
        private readonly string _logFile;
        private readonly bool _onlyOnHerosAction = ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction;
        private readonly TableHudManager _manager = new TableHudManager(new IntPtr(0x77), Rooms.PokerStars);

        public TableHudManagerTests()
        {
            ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction = false;
            _logFile = Path.Combine(_dir.Root, "hud.log");
            var si = new SmartInspect("test") { Enabled = true, Connections = $"file(filename=\"{_logFile}\")" };
            _manager.Log = new SessionAdvanced(si, "table", null);
        }

        public void Dispose()
        {
            ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction = _onlyOnHerosAction;
            _dir.Dispose();
        }

        private static Hand Live(int indexOnTable, string history = CoreHands.Showdown)
        {
            Hand hand = Hand.FromHandHistory(history);
            hand.HeroPlayerByConfig = hand.HeroPlayer;
            hand.DynamicMessage = new DynamicMessagesSequence { IndexOnTable = indexOnTable, IndexOverall = indexOnTable };
            return hand;
        }

        private string[] LogLines() => File.Exists(_logFile) ? File.ReadAllLines(_logFile) : new string[0];

        /// <summary>
        /// Whether the hand got past the rules to the HUD's data: the rules leave nothing in the log
        /// after the entry line, the way on to the HUD always does (here at least that no game type
        /// or no table window is found).
        /// </summary>
        private bool ReachesHud(Hand hand)
        {
            int before = LogLines().Length;
            _manager.HandleDynamicHand(hand);
            return LogLines().Skip(before).Count(x => x.Contains("\ttable\t") && !x.Contains("Enter THM.HandleDynamicHand.lock")) > 0;
        }

        private Hand LastFlowHand()
        {
            object flow = typeof(TableHudManager).GetField("_dynamicHandsFlow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_manager);
            return ((TableDynamicHandsFlow)flow).GetLastHand();
        }

        [Fact]
        public void OlderSequencesOfTheTableAreSkipped()
        {
            Hand newer = Live(5);
            Assert.True(ReachesHud(newer));
            _manager.HandleDynamicHand(Live(3));
            Assert.Contains(LogLines(), x => x.Contains("Skipping messagesSequence"));
            Assert.Same(newer, LastFlowHand());
            // The same index again is handled.
            Assert.True(ReachesHud(Live(5)));
        }

        [Fact]
        public void FastFoldHandAfterHerosFoldIsIgnored()
        {
            Hand hand = Live(1);
            hand.IsZoom = true;
            hand.HeroPlayer.IsFolded = true;
            Assert.False(ReachesHud(hand));
            Assert.Null(LastFlowHand());
        }

        [Fact]
        public void LaterMessagesOfGameAreIgnoredAfterHerosFold()
        {
            Hand folded = Live(1);
            folded.HeroPlayer.IsFolded = true;
            Assert.True(ReachesHud(folded));
            Assert.Same(folded, LastFlowHand());

            Assert.False(ReachesHud(Live(2)));
            Assert.Same(folded, LastFlowHand());
        }

        [Fact]
        public void OnlyHerosTurnUpdatesWhenSoSet()
        {
            ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction = true;
            // The hand is over: nobody, so not the hero, is next to act; the flow still learns of it.
            Hand hand = Live(1);
            Assert.False(ReachesHud(hand));
            Assert.Same(hand, LastFlowHand());

            hand = Live(2);
            hand.LastAction.NextPlayerToAct = hand.HeroPlayer;
            Assert.True(ReachesHud(hand));
        }
    }
}
