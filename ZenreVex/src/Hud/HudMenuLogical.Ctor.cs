using Common;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    public partial class HudMenuLogical
    {
        /// <summary>
        /// The menu of a table's HUD; it follows the drags of the same menu on other tables.
        /// </summary>
        public HudMenuLogical(StatisticsViewContext context)
        {
            this.context = context;
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Subscribe(EventHandler);
        }

        /// <summary>A menu replaced by the next hand's HUD stops following the moves.</summary>
        public void StopFollowingMoves()
        {
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Unsubscribe(EventHandler);
        }
    }
}
