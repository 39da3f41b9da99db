using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The hands counter cell: how many hands of the player the cell's filter has seen (its
    /// opportunities over all game types), in the cell's font.
    /// </summary>
    public class HandsCounterManualView : TextBlock
    {
        public HandsCounterManualView(HandsCounterCellContent content, NicknameRoom player, StatisticsViewContext context)
        {
            PlayerStatisticsData psd = context.IsTableStatsMode && context.TablePsd != null
                ? context.TablePsd
                : Workflow.Get<PsdCache>()?.GetPsd(player);
            int handsCount = psd?.GameTypesData?.Values.Sum(x => x.GetOpportunities(content.FilterId)) ?? 0;
            Text = handsCount.ToStringWithComma();
            HorizontalAlignment = content.HorizontalAlignment;
            VerticalAlignment = content.VerticalAlignment;
            FontOptions font = content.TemplatableFontOptions?.Value;
            if (font != null)
                this.WithFontOptions(font);
        }
    }
}
