using System.Windows;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class HandsContainerViewLogical
    {
        /// <summary>
        /// The player's hands of the filter, at most size large: all his hands of a preflop filter
        /// (displayAllHands), else the hands of the postflop groups. New hands of the filter are
        /// put on top of the list as they are imported.
        /// </summary>
        public HandsContainerViewLogical(StatisticsViewData data, StatisticsViewContext context, Size size, Filter filter, bool displayAllHands)
        {
            statisticsViewData = data;
            statisticsViewContext = context;
            this.size = size;
            this.filter = filter;
            this.displayAllHands = displayAllHands;
            if (filter != null)
                FilterStatChangedSubscription.Subscribe(this, data.Player, filter.Id, OnFilterStatDataChanged);
        }
    }
}
