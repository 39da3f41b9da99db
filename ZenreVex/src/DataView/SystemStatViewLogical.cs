/*
 * Base for stat cells that show one number in a TextBlock. Update stores the cell settings, data
 * and context, builds the display string through the subclass's GetStatValueString and picks the
 * font colour from the cell's colour ranges. UpdateRootView and GetRootView then copy that text
 * and font onto the TextBlock, so Update has to run before either of them.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public abstract class SystemStatViewLogical : FrameworkElementLogical
    {
        SystemStatCellContent statCellContent;
        protected StatisticsViewData Data;
        StatisticsViewContext context;        
        public ZenreVex.Common.FontOptions Font;
        public string StatValueString;

        public abstract double? GetValue(StatisticsViewData data, StatisticsViewContext context);

        public abstract string GetStatValueString(StatisticsViewData data, StatisticsViewContext context);

        public abstract string StatName { get; }

        public void Update(SystemStatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            this.statCellContent = statCellContent;
            this.Data = data;
            this.context = context;
            
            // The foreground chosen below is written to this clone rather than to the cell's own
            // FontOptions or the default options.
            this.Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
            this.StatValueString = this.GetStatValueString(this.Data, this.context);

            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                // A dependency id of 0 colours the cell by this stat's own value, using only the
                // first two ranges when restrictions apply. Any other id colours it by that stat's
                // value taken from GameTypeStatData, and this step is skipped entirely when
                // restrictions apply. A null colour leaves the foreground unchanged.
                if (statCellContent.ColorRangesDependancyId == 0)
                {
                    string statColor = ColorRangesHelper.GetColor(this.context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : this.statCellContent.ColorRanges, this.GetValue(this.Data, this.context));
                    this.Font.Foreground = statColor ?? this.Font.Foreground;
                }
                else if (!this.context.IsRestrictionsApplied)
                {
                    string statColor = ColorRangesHelper.GetColor(this.statCellContent.ColorRanges, this.Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble());
                    this.Font.Foreground = statColor ?? this.Font.Foreground;
                }
            }
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            TextBlock root = (TextBlock)rootView;
            root.Inlines.Clear();
            root.Text = this.StatValueString;
            root.WithFontOptions(this.Font);
            // A null foreground falls back to the default colour string before it is turned back
            // into a brush.
            root.Foreground = (root.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush();
            return root;
        }

        public override FrameworkElement GetRootView()
        {
            TextBlock root = new TextBlock();            
            this.UpdateRootView(root);
            // Setting the line height to the font size with BlockLineHeight stacking makes every
            // line exactly one font size tall.
            root.LineHeight = this.Font.FontSize;
            root.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            root.ToolTip = StatName;
            return this.SetProperties(root);
        }
    }
}
