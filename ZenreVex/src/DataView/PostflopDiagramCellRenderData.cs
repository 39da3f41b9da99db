using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One segment of the postflop hand-strength bar: a filter group with its share of the hands.
    /// Horizontal bars are stacked segments as wide as their share; vertical ones are columns of
    /// equal width as high as their share against the largest group. Positions and sizes are
    /// relative to the bar (0..1).
    /// </summary>
    public class PostflopDiagramCellRenderData
    {
        /// <summary>
        /// Colours of the groups in the filter's order, strongest first, with the colour of the
        /// text on them; weak groups take grey shades.
        /// </summary>
        private static readonly (string Background, string Foreground)[] GroupColors =
        {
            ("#1B5E20", "White"), ("#2E7D32", "White"), ("#43A047", "White"), ("#7CB342", "Black"),
            ("#C0CA33", "Black"), ("#FDD835", "Black"), ("#FB8C00", "Black"), ("#E53935", "White")
        };

        private static readonly (string Background, string Foreground)[] WeakGroupColors =
        {
            ("#9E9E9E", "Black"), ("#BDBDBD", "Black"), ("#757575", "White")
        };

        /// <summary>
        /// Below this many hands the count of a group says more than its percent.
        /// </summary>
        private const int MinHandsForPercents = 10;

        private const double TextFontSize = 10;

        public readonly int FilterGroupId;
        public readonly FilterGroup FilterGroup;
        public readonly int HandsCount;
        public readonly int Percents;
        public readonly bool IsVertical;
        public readonly double RelativeStartPointX;
        public readonly double RelativeWidth;
        public readonly double RelativeHeight;
        public readonly string Background;
        public readonly string HandsCountForeground;
        public readonly double HandsCountFontSize = TextFontSize;
        public readonly bool ShowHandsCount;
        public readonly bool ShowPercents;

        /// <param name="cellContent">The bar's cell.</param>
        /// <param name="cellData">The group of this segment.</param>
        /// <param name="data">All groups of the bar.</param>
        /// <param name="cells">The segments built before this one; this one follows the last.</param>
        public PostflopDiagramCellRenderData(PostflopDiagramCellContent cellContent, PostflopDiagramCellDataProxy cellData, PostflopDiagramDataProxy data,
            List<PostflopDiagramCellRenderData> cells)
        {
            FilterGroupId = cellData.FilterGroupId;
            FilterGroup = cellData.FilterGroup;
            HandsCount = cellData.HitedHandsCount;
            Percents = data.TotalHands == 0 ? 0 : (int)Math.Round(HandsCount * 100.0 / data.TotalHands);
            IsVertical = cellContent.IsVertical;

            List<PostflopDiagramCellDataProxy> shown = data.ListCellDataProxies.Where(x => x.HitedHandsCount > 0).ToList();
            PostflopDiagramCellRenderData previous = cells.LastOrDefault();
            RelativeStartPointX = previous == null ? 0 : previous.RelativeStartPointX + previous.RelativeWidth;
            if (IsVertical)
            {
                RelativeWidth = 1.0 / Math.Max(1, shown.Count);
                RelativeHeight = (double)HandsCount / Math.Max(1, shown.Max(x => x.HitedHandsCount));
            }
            else
            {
                // A hand can be in several groups, so the segments share the sum of the groups'
                // hands, not the distinct hands.
                RelativeWidth = (double)HandsCount / Math.Max(1, shown.Sum(x => x.HitedHandsCount));
                RelativeHeight = 1;
            }

            (string background, string foreground) = GetColors(data, cellData);
            Background = background;
            HandsCountForeground = foreground;
            ShowHandsCount = data.TotalHands < MinHandsForPercents;
            ShowPercents = true;
        }

        /// <summary>
        /// By the group's place among the bar's groups of its kind (weak or not), so a group keeps
        /// its colour whichever groups have hands.
        /// </summary>
        private static (string, string) GetColors(PostflopDiagramDataProxy data, PostflopDiagramCellDataProxy cellData)
        {
            bool isWeak = cellData.FilterGroup?.IsWeak == true;
            int index = data.ListCellDataProxies.Where(x => (x.FilterGroup?.IsWeak == true) == isWeak).ToList().IndexOf(cellData);
            (string, string)[] colors = isWeak ? WeakGroupColors : GroupColors;
            return colors[Math.Max(0, index) % colors.Length];
        }
    }
}
