using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;
using ZenreVex.Tests.Import;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The HUD cells' dynamic display options are judged on each player's state in the hand so far.
    /// </summary>
    [Collection("CoreState")]
    public class DynamicDisplayDataTests
    {
        [Fact]
        public void PlayersStateFollowsTheHandSoFar()
        {
            var filters = new Repository<Filter>("no such folder");
            filters.AddObject(BuildStatsTests.OpenRaise(21));
            using (new CoreHands.Registrations().Add(filters))
            {
                // Preflop so far: Utg opens, Btn and Sb fold, Hero (BB) calls.
                Hand preflop = Hand.FromHandHistory(CoreHands.Showdown.Substring(0, CoreHands.Showdown.IndexOf("*** FLOP")));
                PlayerDynamicDisplayData utg = PlayerDynamicDisplayDataBuilder.Build(preflop, preflop.FindPlayer("Utg"), new[] { 21, 22 });
                PlayerDynamicDisplayData hero = PlayerDynamicDisplayDataBuilder.Build(preflop, preflop.FindPlayer("Hero"), new[] { 21 });
                Assert.Equal((Streets.Preflop, 2, false, false), (utg.CurrentStreet, utg.PlayersLeftCount, utg.IsFolded, utg.IsHeadsUpOnFlop));
                Assert.Equal((true, false), (utg.OpenRaisedPreflop, utg.CalledOpenRaisePreflop));
                Assert.Equal((false, true), (hero.OpenRaisedPreflop, hero.CalledOpenRaisePreflop));
                Assert.Equal(new[] { 21 }, utg.HitedDisplayFiltersIds);
                Assert.Empty(hero.HitedDisplayFiltersIds);
                Assert.True(PlayerDynamicDisplayDataBuilder.Build(preflop, preflop.FindPlayer("Btn"), new int[0]).IsFolded);
                // Utg acts first with 50 BB against bigger stacks; Hero calls 2 more with 49 behind
                // Utg's raise, against Utg's 50 BB in the pot (M = 1.5).
                Assert.Equal((50.0, (double?)null), (utg.EffStackOnFirstActionInBB.Value, utg.EffStackOnFirstActionAmongVpipedInBB));
                Assert.Equal((49.0, 50.0, 33.33), (hero.EffStackOnFirstActionInBB.Value, hero.EffStackOnFirstActionAmongVpipedInBB.Value, System.Math.Round(hero.EffStackOnFirstActionAmongVpipedInM.Value, 2)));

                ConfigHudGeneral.I.HideHudIfFolded = false;
                Assert.True(DisplayOptionsHelper.HitsDynamicOptions(new DisplayOptions { IsPlayerDidOpenRaise = true, ShowOnPreflop = true }, utg));
                Assert.False(DisplayOptionsHelper.HitsDynamicOptions(new DisplayOptions { IsPlayerDidOpenRaise = true, ShowOnPreflop = true }, hero));

                Hand river = CoreHands.ParseShowdown();
                PlayerDynamicDisplayData atRiver = PlayerDynamicDisplayDataBuilder.Build(river, river.FindPlayer("Hero"), new int[0]);
                Assert.Equal((Streets.River, 2, true), (atRiver.CurrentStreet, atRiver.PlayersLeftCount, atRiver.IsHeadsUpOnFlop));
                Assert.False(DisplayOptionsHelper.HitsDynamicOptions(new DisplayOptions { IsPlayerDidOpenRaise = true, ShowOnPreflop = true }, atRiver));
            }
        }
    }
}
