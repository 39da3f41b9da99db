/*
 * Logical element that builds the notes icon view, giving it a view model made from the statistics
 * data's player, game type option and view context.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class NotesIconViewLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewData _statisticsViewData;
        private readonly StatisticsViewContext _statisticsViewContext;

        public override FrameworkElement GetRootView()
        {
            // Fixed height 15 and minimum width 20 keep the icon small.
            return SetProperties(new NotesIconManualView
            {
                DataContext = new NotesIconManualViewModel(_statisticsViewData.Psd.Player, _statisticsViewData.GameTypeOption, _statisticsViewContext),
                Height = 15,
                MinWidth = 20,
            });
        }

        public override string ToString() => "NI";
    }
}
