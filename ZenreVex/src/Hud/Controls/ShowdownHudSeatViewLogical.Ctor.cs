using Common;
using ZenreVex.DataView;

namespace ZenreVex.Hud.Controls
{
    public partial class ShowdownHudSeatViewLogical
    {
        /// <summary>
        /// The cards a seat showed at the table's last showdown; it follows the drags of the same
        /// panel on other tables.
        /// </summary>
        public ShowdownHudSeatViewLogical(int seatNmb, StatisticsViewContext context, HudDeltaParams hudDeltaParams)
        {
            this.seatNmb = seatNmb;
            this.context = context;
            HudDeltaParams = hudDeltaParams;
            Workflow.EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(OnControlMoved);
        }

        /// <summary>A panel replaced by the next hand's HUD stops following the moves.</summary>
        public void StopFollowingMoves()
        {
            Workflow.EventAggregator.GetEvent<ShowdownSeatViewMoved>().Unsubscribe(OnControlMoved);
        }
    }
}
