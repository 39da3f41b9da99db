using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The layers of a preflop chart that don't depend on its hands, drawn once per size and
    /// shared: the background of the cells (pairs and suited hands apart from offsuit hands) and
    /// the foreground with the hands' names, drawn over the cells where the size shows them.
    /// </summary>
    public static class PreflopDiagramBrushProvider
    {
        private static readonly Dictionary<int, Brush> backgrounds = new Dictionary<int, Brush>();
        private static readonly Dictionary<int, Brush> foregrounds = new Dictionary<int, Brush>();
        private static readonly Brush abbreviationBrush = "#80000000".ToBrush();

        public static Brush GetBackgroundBrush(int sizeId)
        {
            lock (backgrounds)
            {
                if (!backgrounds.TryGetValue(sizeId, out Brush brush))
                    backgrounds.Add(sizeId, brush = CreateBrush(PreflopDiagramAllowedSizes.GetPreflopDiagramSize(sizeId), DrawBackground));
                return brush;
            }
        }

        public static Brush GetForegroundBrush(int sizeId)
        {
            lock (foregrounds)
            {
                if (!foregrounds.TryGetValue(sizeId, out Brush brush))
                    foregrounds.Add(sizeId, brush = CreateBrush(PreflopDiagramAllowedSizes.GetPreflopDiagramSize(sizeId), DrawAbbreviations));
                return brush;
            }
        }

        /// <summary>
        /// The drawing keeps the chart's size and sits in the bottom right corner, so an element
        /// stretched up and left over the card markers still shows it over the cells.
        /// </summary>
        private static Brush CreateBrush(PreflopDiagramSize size, System.Action<DrawingContext, PreflopDiagramSize, double> draw)
        {
            double cellEdge = size.Edge / 13.0;
            var drawing = new DrawingGroup();
            using (DrawingContext dc = drawing.Open())
            {
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, size.Edge, size.Edge));
                draw(dc, size, cellEdge);
            }

            var brush = new DrawingBrush(drawing)
            {
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Right,
                AlignmentY = AlignmentY.Bottom
            };
            brush.Freeze();
            return brush;
        }

        private static void DrawBackground(DrawingContext dc, PreflopDiagramSize size, double cellEdge)
        {
            Brush suited = ConfigPreflopDiagram.I.SuitBackground.ToBrush();
            Brush offsuit = ConfigPreflopDiagram.I.OffsuitBackground.ToBrush();
            // With margins between cells each cell is drawn one pixel smaller, leaving thin lines.
            double gap = size.MarginBetwwenCells ? 1 : 0;
            for (int row = 0; row < 13; row++)
                for (int col = 0; col < 13; col++)
                    dc.DrawRectangle(row > col ? offsuit : suited, null, new Rect(col * cellEdge, row * cellEdge, cellEdge - gap, cellEdge - gap));
        }

        private static void DrawAbbreviations(DrawingContext dc, PreflopDiagramSize size, double cellEdge)
        {
            if (!size.ShowCellAbbreviations || size.CellAbbrFontSize <= 0)
                return;

            FontWeight weight = size.AbbreviationFontWeight == default(FontWeight) ? FontWeights.Normal : size.AbbreviationFontWeight;
            var typeface = new Typeface(FontProvider.Arial, FontStyles.Normal, weight, FontStretches.Normal);
            for (int row = 0; row < 13; row++)
                for (int col = 0; col < 13; col++)
                {
                    var text = new FormattedText(PreflopDiagramHelper.ToPreflopCellAbbr(row, col), CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        typeface, size.CellAbbrFontSize, abbreviationBrush, 1.0);
                    // Names sit in the top half of the cell, the hands counts in the bottom half.
                    dc.DrawText(text, new Point(col * cellEdge + (cellEdge - text.Width) / 2, row * cellEdge + (cellEdge / 2 - text.Height) / 2 + (size.ShowHandsCounts ? 0 : cellEdge / 4)));
                }
        }
    }
}
