/*
 * Two event aggregators forward badge activation and deactivation as data-changed notifications,
 * passing the player, the badge id as the data id, and the game type from the event's game-type
 * option.
 */
using System.Runtime.CompilerServices;
using Common.Mediator;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    public partial class PlayerBadgeActivatedEventAggregator : PlayerDataEventAggregator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Handler(PlayersBadgeEventArgs e)
        {
            OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
        }
    }

    public partial class PlayerBadgeDeactivatedEventAggregator : PlayerDataEventAggregator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Handler(PlayersBadgeEventArgs e)
        {
            OnDataChanged(e.Player, e.BadgeId, e.GameTypeOption.GameType);
        }
    }
}
