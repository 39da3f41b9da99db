/*
 * Checks how player-scoped events reach view cells. Aggregators keep subscriptions keyed by an id,
 * a player and an optional game type, and deliver a change only to subscriptions whose keys match;
 * some aggregators relay events published on the global Workflow.EventAggregator. The tests also
 * cover cloning a statistics view context with its table-stats mode switch, and the helpers that
 * shorten numbers and strings.
 */
using System.Collections.Generic;
using Common;
using Common.Mediator;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace ZenreVex.Tests.DataView
{
    public class DataViewEventsTests
    {
        private static readonly NicknameRoom Ann = "Ann".ToNicknameRoom(Rooms.PokerStars);
        private static readonly NicknameRoom Bob = "Bob".ToNicknameRoom(Rooms.PokerStars);

        [Fact]
        public void PlayerDataChangesReachOnlyTheirSubscribers()
        {
            var aggregator = new PlayerDataEventAggregator<string>();
            var cash = new GameType { IsCash = true };
            var heard = new List<string>();
            // A null game type subscribes to changes of every game type, while the cash
            // subscription hears only cash changes. Id 6 is never published.
            aggregator.Subscribe(5, Ann, null, x => heard.Add("any:" + x));
            aggregator.Subscribe(5, Ann, cash, x => heard.Add("cash:" + x));
            aggregator.Subscribe(6, Ann, null, x => heard.Add("other:" + x));

            aggregator.OnDataChanged(Ann, 5, cash, "a");
            // A non-cash game type reaches only the catch-all subscriber.
            aggregator.OnDataChanged(Ann, 5, new GameType(), "b");
            // Bob has no subscribers, so nothing is heard.
            aggregator.OnDataChanged(Bob, 5, null, "c");

            Assert.Equal(new[] { "any:a", "cash:a", "any:b" }, heard);
        }

        [Fact]
        public void BadgeEventsAreRelayedToTheBadgeCellsOfThePlayer()
        {
            var activated = new PlayerBadgeActivatedEventAggregator();
            var deactivated = new PlayerBadgeDeactivatedEventAggregator();
            var states = new List<bool>();
            activated.Subscribe(3, Ann, null, () => states.Add(true));
            deactivated.Subscribe(3, Ann, null, () => states.Add(false));

            var option = new GameTypeOption();
            // The badge aggregators listen on the global event aggregator and forward only Ann's
            // badge 3 events, so Bob's publish adds nothing.
            Workflow.EventAggregator.GetEvent<PlayersBadgeActivated>().Publish(new PlayersBadgeEventArgs { Player = Ann, BadgeId = 3, GameTypeOption = option });
            Workflow.EventAggregator.GetEvent<PlayersBadgeActivated>().Publish(new PlayersBadgeEventArgs { Player = Bob, BadgeId = 3, GameTypeOption = option });
            Workflow.EventAggregator.GetEvent<PlayersBadgeDeactivated>().Publish(new PlayersBadgeEventArgs { Player = Ann, BadgeId = 3, GameTypeOption = option });

            Assert.Equal(new[] { true, false }, states);
        }

        [Fact]
        public void ContextClonesAndTableStatsModeSwitch()
        {
            var context = new StatisticsViewContext { IsHud = true, IsRestrictionsApplied = true };
            var switches = new List<bool>();
            context.TableStatsModeChanged += (s, e) => switches.Add(e.IsTableStatsModeActivated);

            // Clone copies the context and then applies the change, leaving the original unchanged
            // and keeping the other settings.
            var popupContext = context.Clone(c => c.IsHud = false);
            Assert.True(context.IsHud);
            Assert.False(popupContext.IsHud);
            Assert.True(popupContext.IsRestrictionsApplied);

            context.TableStatsMode(true);
            // The event fires only when the mode actually changes, and handlers on the original
            // don't hear the clone's switch.
            context.TableStatsMode(true);
            popupContext.TableStatsMode(true);
            Assert.Equal(new[] { true }, switches);
            Assert.True(context.IsTableStatsMode);
        }

        [Fact]
        public void BigNumbersAreShortened()
        {
            Assert.Equal("999", BigNumberHelper.GetFormatted(999));
            // Thousands take a k and millions an M; in these examples a zero decimal is dropped.
            Assert.Equal("1.5k", BigNumberHelper.GetFormatted(1500));
            Assert.Equal("2M", BigNumberHelper.GetFormatted(2000000));
            Assert.Equal("1,234", 1234.ToStringWithComma());
            // CutOverflow keeps the result within the given length, dots included: 4 letters plus
            // ... make 7.
            Assert.Equal("abcd...", "abcdefghij".CutOverflow(7));
            Assert.Equal("abc", "abc".CutOverflow(7));
        }
    }
}
