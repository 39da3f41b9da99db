using Common;
using ZenreVex.Hud;

namespace ZenreVex.DataView
{
	public partial class StatPageItemViewLogical
	{
		/// <summary>
		/// In the HUD a panel follows the moves of the same panel on other tables, so it listens to
		/// every panel's move. A panel in a popup does not, so the closed popup is not held by
		/// the event.
		/// </summary>
		public StatPageItemViewLogical(StatisticsViewContext context)
		{
			Context = context;
			if (context.IsHud)
				Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(OnStatPageItemMoved);
		}

		/// <summary>A panel replaced by the next hand's HUD stops following the moves.</summary>
		public void StopFollowingMoves()
		{
			Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Unsubscribe(OnStatPageItemMoved);
		}
	}
}
