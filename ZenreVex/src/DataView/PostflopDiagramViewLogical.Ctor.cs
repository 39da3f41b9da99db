using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramViewLogical
    {
        /// <summary>
        /// The bar of the cell's filter over all the player's hands of it; it follows his new hands
        /// while it is shown.
        /// </summary>
        public PostflopDiagramViewLogical(PostflopDiagramCellContent cell, StatisticsViewData data, StatisticsViewContext context)
        {
            m_PostflopDiagramCell = cell;
            m_ViewData = data;
            content = context;
            foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound;
            Cells = new List<PostflopDiagramCellRenderData>();
            CollectRenderData();
            FilterStatChangedSubscription.Subscribe(this, data.Player, cell.FilterId, RefreshRenderData);
        }
    }
}
