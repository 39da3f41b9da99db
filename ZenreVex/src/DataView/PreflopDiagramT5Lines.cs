/*
 * An adorner that draws four thin black lines across the adorned element, dividing its 13x13 grid
 * after the fifth and tenth rows and columns. Positions come from the current render size on each
 * render.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView;

public partial class PreflopDiagramT5Lines : Adorner
{
    /// <summary>
    /// For a 104-pixel edge, a cell is 8 pixels, so the lines fall at 40 and 80 on both axes.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        var size = new Rect(this.AdornedElement.RenderSize);
        var cellWidth = size.Width / 13;
        var cellHeight = size.Height / 13;
        var drawPen = new Pen(Brushes.Black, 0.5);
        drawingContext.DrawLine(drawPen, new Point(0, 5 * cellHeight), new Point(size.Width, 5 * cellHeight));
        drawingContext.DrawLine(drawPen, new Point(0, 10 * cellHeight), new Point(size.Width, 10 * cellHeight));
        drawingContext.DrawLine(drawPen, new Point(5 * cellWidth, 0), new Point(5 * cellWidth, size.Height));
        drawingContext.DrawLine(drawPen, new Point(10 * cellWidth, 0), new Point(10 * cellWidth, size.Height));
    }
}
