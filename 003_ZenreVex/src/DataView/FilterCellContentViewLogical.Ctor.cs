using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class FilterCellContentViewLogical
    {
        /// <summary>
        /// The stat of the cell's filter; the cell's place in its table (column, row and spans)
        /// tells the note marker where the cell is.
        /// </summary>
        public FilterCellContentViewLogical(StatCellContent<Filter> statCellContent, StatisticsViewData data, StatisticsViewContext context,
            int column, int row, int columnSpan, int rowSpan)
        {
            _filter = statCellContent.EntityId.GetFilter();
            _posOneRealIndex = column;
            _posTwoRealIndex = row;
            _posThreeRealIndex = columnSpan;
            _posFourRealIndex = rowSpan;
            Update(statCellContent, data, context);
        }
    }
}
