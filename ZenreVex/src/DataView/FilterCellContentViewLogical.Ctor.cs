using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class FilterCellContentViewLogical
    {
        /// <summary>
        /// The stat of the cell's filter; the cell's place in its table (column, row and spans)
        /// gives the real indexes (top, right, bottom, left) the note marker covers. New hands of
        /// the filter, or of the stat the colour depends on, update the cell.
        /// </summary>
        public FilterCellContentViewLogical(StatCellContent<Filter> statCellContent, StatisticsViewData data, StatisticsViewContext context,
            int column, int row, int columnSpan, int rowSpan)
        {
            _filter = statCellContent.EntityId.GetFilter();
            _posOneRealIndex = row;
            _posTwoRealIndex = column + columnSpan - 1;
            _posThreeRealIndex = row + rowSpan - 1;
            _posFourRealIndex = column;
            Update(statCellContent, data, context);
            FilterStatChangedSubscription.Subscribe(this, data.Player, statCellContent.EntityId, OnFilterDataChanged);
            FilterStatChangedSubscription.Subscribe(this, data.Player, statCellContent.ColorRangesDependancyId, OnColoraDependancyFilterDataChanged);
        }
    }
}
