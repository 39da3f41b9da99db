using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramViewLogical
	{
		/// <summary>
		/// The chart of the options' filter in the options' size. vsHero keeps the hands played
		/// against the hero, a betSizingId other than 0 the hands of that bet sizing; lastActionRaise
		/// draws only the raise (true) or the call (false) range, null takes it from the filter. The
		/// chart follows the player's new hands of the filter while it is shown.
		/// </summary>
		public PreflopDiagramViewLogical(PreflopDiagramOptions options, StatisticsViewData data, StatisticsViewContext context, bool vsHero,
			int betSizingId = 0, bool? lastActionRaise = null)
		{
			diagramOptions = options;
			this.data = data;
			this.context = context;
			isHero = vsHero;
			heroPlayerId = betSizingId;
			last_action_raise = lastActionRaise;
			diagramSize = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(options.SizeId);
			// An unknown size id gives an empty size: the smallest one is drawn then.
			if (diagramSize.Edge <= 0)
				diagramSize = PreflopDiagramAllowedSizes.GetMinSize();
			Cells = new List<PreflopDiagramCellRenderData>();
			PreflopRangeGroupDatas = new Dictionary<PreflopRangeGroup, PreflopRangeGroupData>();
			Update2();
			FilterStatChangedSubscription.Subscribe(this, data.Player, options.FilterId, Update);
		}
	}
}
