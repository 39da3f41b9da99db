using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The shapes of a double cell of the preflop chart, built once per cell edge and position:
    /// the raise triangle is the lower-left half (under the diagonal from the top-left corner),
    /// the call triangle the upper-right half. Where the call count is shown, in the lower-right
    /// quarter, the call shape also takes the ellipse of that quarter, so the count sits on call
    /// colour.
    /// </summary>
    public static class PreflopDiagramGeomertiesCache
    {
        private static readonly Dictionary<(double, int, int), Geometry> raiseTriangles = new Dictionary<(double, int, int), Geometry>();
        private static readonly Dictionary<(double, int, int), Geometry> callTriangles = new Dictionary<(double, int, int), Geometry>();
        private static readonly Dictionary<(double, int, int), Geometry> callTrianglesWithEllipse = new Dictionary<(double, int, int), Geometry>();

        public static Geometry GetRaiseTriangle(PreflopDiagramCellRenderData cell)
        {
            return Get(raiseTriangles, cell, (edge, x, y) => CreateTriangle(new Point(x, y), new Point(x, y + edge), new Point(x + edge, y + edge)));
        }

        public static Geometry GetCallTriangle(PreflopDiagramCellRenderData cell)
        {
            return Get(callTriangles, cell, CreateCallGeometry);
        }

        public static Geometry GetCallTriangleWithEllipse(PreflopDiagramCellRenderData cell)
        {
            return Get(callTrianglesWithEllipse, cell, CreateCallWithEllipseGeometry);
        }

        /// <summary>
        /// The call triangle with the ellipse of the lower-right quarter, for a cell of the given
        /// edge whose top-left corner is at (x, y).
        /// </summary>
        public static Geometry CreateCallWithEllipseGeometry(double edge, double x, double y)
        {
            EllipseGeometry ellipse = new EllipseGeometry(new Point(x + edge * 0.75, y + edge * 0.75), edge / 4, edge / 4);
            Geometry geometry = new CombinedGeometry(GeometryCombineMode.Union, CreateCallGeometry(edge, x, y), ellipse);
            geometry.Freeze();
            return geometry;
        }

        private static Geometry CreateCallGeometry(double edge, double x, double y)
        {
            return CreateTriangle(new Point(x, y), new Point(x + edge, y), new Point(x + edge, y + edge));
        }

        private static Geometry CreateTriangle(Point a, Point b, Point c)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(a, true, true);
                context.LineTo(b, false, false);
                context.LineTo(c, false, false);
            }
            geometry.Freeze();
            return geometry;
        }

        private static Geometry Get(Dictionary<(double, int, int), Geometry> cache, PreflopDiagramCellRenderData cell, System.Func<double, double, double, Geometry> create)
        {
            var key = (cell.CellEdge, cell.Column, cell.Row);
            lock (cache)
            {
                if (!cache.TryGetValue(key, out Geometry geometry))
                    cache.Add(key, geometry = create(cell.CellEdge, cell.Column * cell.CellEdge, cell.Row * cell.CellEdge));
                return geometry;
            }
        }
    }
}
