using Common;
using Common.Mediator;

namespace ZenreVex.DataView
{
    public partial class PlayerBadgeActivatedEventAggregator
    {
        /// <summary>
        /// Hears every badge given, and tells the badge cells of that player and badge.
        /// </summary>
        public PlayerBadgeActivatedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PlayersBadgeActivated>().Subscribe(Handler);
        }
    }

    public partial class PlayerBadgeDeactivatedEventAggregator
    {
        public PlayerBadgeDeactivatedEventAggregator()
        {
            Workflow.EventAggregator.GetEvent<PlayersBadgeDeactivated>().Subscribe(Handler);
        }
    }
}
