/*
 * Keeps the cell content, player and context for building the counter, and takes the cell's
 * alignment at once so the element sits as its cell asks.
 */
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class HandsCounterViewLogical
    {
        public HandsCounterViewLogical(HandsCounterCellContent counterCellContent, NicknameRoom nickname, StatisticsViewContext context)
        {
            _counterCellContent = counterCellContent;
            _nickname = nickname;
            _context = context;
            HorizontalAlignment = counterCellContent.HorizontalAlignment;
            VerticalAlignment = counterCellContent.VerticalAlignment;
        }
    }
}
