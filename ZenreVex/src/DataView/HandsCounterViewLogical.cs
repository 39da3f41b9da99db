/*
 * Builds the view for a hands-counter cell by creating a new HandsCounterManualView from the
 * stored cell content, nickname and context, with a minimum width of 15, and passing it through
 * SetProperties.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class HandsCounterViewLogical : FrameworkElementLogical
    {
        private readonly HandsCounterCellContent _counterCellContent;
        private readonly NicknameRoom _nickname;
        private readonly StatisticsViewContext _context;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            return SetProperties(new HandsCounterManualView(_counterCellContent, _nickname, _context) { MinWidth = 15d });
        }
    }
}
