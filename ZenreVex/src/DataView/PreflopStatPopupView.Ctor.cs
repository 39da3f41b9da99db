using System.Windows;
using Common;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class PreflopStatPopupView
    {
        /// <summary>
        /// A preflop stat: its range, its bet sizings, then the villain's next actions.
        /// </summary>
        public PreflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context)
            : base(filterId, data, context)
        {
            LineBehindViews();
            AddBetSizing();

            var nextActions = new Grid().AddColumns(3, GridLength.Auto, 0).AddRows(1);
            AddNextVillainActionsConsideringLimpFilter(nextActions, 0);
            if (nextActions.Children.Count > 0)
                AddChild(nextActions).WithMargin(0, 8, 0, 0);
        }
    }
}
