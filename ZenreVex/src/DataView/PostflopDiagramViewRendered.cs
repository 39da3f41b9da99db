/*
 * Paints the postflop diagram from the logical view's cells and maps a mouse position back to a
 * cell. OnRender draws each cell as a bottom-aligned rectangle with an optional centered number,
 * then adds an optional weak-hands label. Brushes are looked up by name through the shared cache.
 * Sizes come from each cell's relative fractions multiplied by the control's size.
 */
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Rendered postflop diagram view.
    /// </summary>
    public partial class PostflopDiagramViewRendered : Border, Common.IDrawnElementsHitTester
    {
        /// <summary>
        /// Logical view with the data.
        /// </summary>
        private readonly PostflopDiagramViewLogical logicalView;

        /// <summary>
        /// Cached brushes collection.
        /// </summary>
        private readonly BrushCache brushCache = new BrushCache();

        /// <summary>
        /// Renders the diagram.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRender(DrawingContext dc)
        {
            foreach (var cell in this.logicalView.Cells)
            {
                // The width is truncated and then widened by one pixel. The rectangle therefore
                // always reaches at least the next cell's truncated start, so no gap opens between
                // neighbours. For example, a width of 300 and a relative width of 0.25 give 76
                // pixels.
                int cellWidth = (int) (this.RenderSize.Width * cell.RelativeWidth) + 1;
                double cellHeight = this.RenderSize.Height * cell.RelativeHeight;
                int startCellPointX = (int) (this.RenderSize.Width * cell.RelativeStartPointX);
                // Cells grow up from the bottom edge. For example, a height of 100 and a relative
                // height of 0.3 start the cell at 70 and give it a height of 30.
                double startCellPointY = this.RenderSize.Height * (1 - cell.RelativeHeight);

                dc.DrawRectangle(this.brushCache.GetBrush(cell.Background), null, new Rect(startCellPointX, startCellPointY, cellWidth, cellHeight));

                if (!cell.ShowHandsCount && !cell.ShowPercents)
                    continue;

                // When both flags are set, the hands count wins over the percentage.
                int textPrcntValue = cell.ShowHandsCount ? cell.HandsCount : cell.Percents;
                FormattedText formattedText = this.GetFormattedPostflopText(textPrcntValue.ToString(CultureInfo.InvariantCulture), cell.HandsCountFontSize, cell.HandsCountForeground);

                // center of cell
                if (formattedText.Width < cellWidth)
                {
                    // The label is skipped if it is not narrower than the cell. Vertical cells put
                    // the text against the bottom edge; other cells measure its offset from the
                    // top of the control.
                    dc.DrawText(formattedText, new Point(startCellPointX + (cellWidth - formattedText.Width) / 2, cell.IsVertical ? this.RenderSize.Height - formattedText.Height : (cellHeight - formattedText.Height) / 2));
                }
            }

            // The label is drawn after the cells so it sits on top of them.
            if (!this.logicalView.ShowWeakHandsPercent)
                return;

            // weak hands bottom left text
            var weakHandsFormattedText = this.GetFormattedPostflopText(this.logicalView.WeakHandsPercent.ToString(CultureInfo.InvariantCulture) + " weak", ConfigPostflopDiagram.I.WeakHandsPercentFontSize, "Black", FontProvider.ArialTypefaceBold);

            dc.DrawText(weakHandsFormattedText, new Point(8, (this.RenderSize.Height - weakHandsFormattedText.Height) / 2));
        }

        /// <summary>
        /// Gets a formatted text with arial typeface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [MustUseReturnValue]
        private FormattedText GetFormattedPostflopText(string text, double fontSize, string brushName, [CanBeNull] Typeface typeface = null)
        {
            // A null typeface falls back to regular Arial.
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface ?? FontProvider.ArialTypeface, fontSize, this.brushCache.GetBrush(brushName));
        }

        /// <inheritdoc cref="Common.IDrawnElementsHitTester.GetHitedDrawnElement"/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetHitedDrawnElement(Point point)
        {
            // The match uses only X, with half-open ranges, so a point on a boundary belongs to
            // the left cell. If no cell matches, the result is null.
            return this.logicalView.Cells.FirstOrDefault(x => x.RelativeStartPointX * this.ActualWidth < point.X && point.X <= (x.RelativeWidth + x.RelativeStartPointX) * this.ActualWidth);
        }
    }
}
