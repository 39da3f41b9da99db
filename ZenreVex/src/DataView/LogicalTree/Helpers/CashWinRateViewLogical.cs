using System.Globalization;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// The cell with the player's cash win rate in big blinds per 100 hands, over all his cash
    /// hands; "--" without any.
    /// </summary>
    public class CashWinRateViewLogical : TextBlockLogical
    {
        public CashWinRateViewLogical(CashWinRateCellContent content, StatisticsViewData data, StatisticsViewContext context)
        {
            FontOptions = (content.FontOptions ?? FontOptions.Default).Clone();
            VerticalAlignment = content.VerticalAlignment;
            HorizontalAlignment = content.HorizontalAlignment;

            var winRate = GetWinRate(data.Psd);
            Text = winRate == null ? "--" : winRate.Value.ToString("0.0", CultureInfo.InvariantCulture);

            if (winRate != null && content.ColorRanges != null && content.ColorRanges.Count > 0)
            {
                var ranges = context.IsRestrictionsApplied ? content.ColorRanges.Take(2).ToList() : content.ColorRanges;
                FontOptions.Foreground = ColorRangesHelper.GetColor(ranges, winRate) ?? FontOptions.Foreground;
            }
        }

        /// <summary>
        /// Big blinds won per 100 cash hands, e.g. 30 bb over 600 hands gives 5; null without cash
        /// hands.
        /// </summary>
        public static double? GetWinRate(PlayerStatisticsData psd)
        {
            var reportData = psd?.ReportData;
            if (reportData?.CashDatas == null)
                return null;

            lock (reportData.LockObject ?? reportData)
            {
                var hands = reportData.CashDatas.Where(x => x.BBAmount != 0).ToList();
                if (hands.Count == 0)
                    return null;

                return hands.Sum(x => x.AmountWonInBb) / hands.Count * 100;
            }
        }

        public override string ToString() => Text + " bb/100";
    }
}
