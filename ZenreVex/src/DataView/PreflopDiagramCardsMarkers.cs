/*
 * An adorner that writes rank letters outside the adorned element, along its top edge and its left
 * edge, with one letter per row or column of the 13-cell grid. Cell size is recomputed from the
 * element's render size on every render, while the font stays fixed.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ZenreVex.Common;
using System.Globalization;

namespace ZenreVex.DataView;

public partial class PreflopDiagramCardsMarkers : Adorner
{
    /// <summary>
    /// Foreground brush for the rank letters; it is not assigned in the code here.
    /// </summary>
    private Brush color;

    /// <summary>
    /// The letter at index 0 is never drawn, so only K through 2 are placed.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        var size = new Rect(this.AdornedElement.RenderSize);
        var cellWidth = size.Width / 13;
        var cellHeight = size.Height / 13;
        var str = "AKQJT98765432";
        for (var index = 0; index < 13; ++index)
        {
            var ft = this.GetFormattedText(str.Substring(index, 1));
            if (index != 0)
            {
                // For a 104-pixel element, cellWidth is 8. K (index 1) is drawn at (-6, 8), left
                // of its row, and at (10, -height-1), just above its column.
                var point1 = new Point(cellWidth / 4 - cellWidth, size.Height / 13 * index);
                var point2 = new Point(cellWidth * index + cellWidth / 4, -ft.Height - 1.0);
                drawingContext.DrawText(ft, point2);
                drawingContext.DrawText(ft, point1);
            }
        }
    }

    /// <summary>
    /// Arial at 10 with the en-us culture, independent of cell size.
    /// </summary>
    private FormattedText GetFormattedText(string text)
    {
        return new FormattedText(text, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
            FontProvider.ArialTypeface, 10.0, this.color);
    }
}
