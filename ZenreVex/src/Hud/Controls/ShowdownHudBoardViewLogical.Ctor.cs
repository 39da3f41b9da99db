using Common;
using ZenreVex.DataView;

namespace ZenreVex.Hud.Controls
{
    public partial class ShowdownHudBoardViewLogical
    {
        /// <summary>
        /// The board of the table's last showdown; it follows the drags of the same panel on other
        /// tables.
        /// </summary>
        public ShowdownHudBoardViewLogical(StatisticsViewContext viewContext, HudDeltaParams hudDeltaParams)
        {
            m_viewContext = viewContext;
            m_hudDeltaParams = hudDeltaParams;
            Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(OnViewMoved);
        }

        /// <summary>A panel replaced by the next hand's HUD stops following the moves.</summary>
        public void StopFollowingMoves()
        {
            Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Unsubscribe(OnViewMoved);
        }
    }
}
