using System.Windows;
using Common;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A postflop stat: how often the hand was won, went to showdown and was won there, then the
    /// villain's next actions.
    /// </summary>
    public class PostflopStatPopupView : StatPopupView
    {
        public PostflopStatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context)
            : base(filterId, data, context)
        {
            var grid = new Grid().AddColumns(3, GridLength.Auto, 0).AddRows(2);
            grid.AddChild(StatTextBlock("Won", Data.StatData.WonHandStatValue.ValueString, Data.StatData.WonHandStatValue.Opps), 0, 0);
            grid.AddChild(StatTextBlock("WTSD", Data.StatData.WentToSdStatValue.ValueString, Data.StatData.WentToSdStatValue.Opps), 1, 0)
                .WithMargin(16, 0, 0, 0);
            grid.AddChild(StatTextBlock("W$SD", Data.StatData.WonAtSdStatValue.ValueString, Data.StatData.WonAtSdStatValue.Opps), 2, 0)
                .WithMargin(16, 0, 0, 0);
            AddNextVillActions(grid, 1);
            AddChild(grid).WithMargin(0, 8, 0, 0);
        }
    }
}
