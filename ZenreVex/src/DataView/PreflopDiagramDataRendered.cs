/*
 * A WPF element that draws a grid of square preflop-diagram cells, each CellEdge wide, and reports
 * which cell part lies under a point. OnRender paints each cell in one of three ways. A raise-only
 * or call-only cell is a full square. A double cell is split into raise and call triangles.
 * Hand-count labels are centred in the lower half of the cell. GetHitedDrawnElement maps a point
 * back to a cell and returns its hands. Brushes are looked up by string key in the shared
 * BrushCache, and adorners are attached once the element has loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// заранее просчитанный в зависимости от размера ячейки и ТОЛЬКО для конкректного диапазона (не учитывая выбор активных ячеек) диаграмма
    /// </summary>
    public class PreflopDiagramDataRendered : FrameworkElement, IDrawnElementsHitTester
    {
        public double CellEdge { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// List order is both the drawing order and the order in which hit testing searches for a
        /// cell.
        /// </summary>
        public List<PreflopDiagramCellRenderData> Cells;
        private readonly BrushCache brushCache;
        /// <summary>
        /// The single Arial face used for every hand-count label.
        /// </summary>
        private Typeface typeface;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopDiagramDataRendered(List<PreflopDiagramCellRenderData> cells, double cellEdge, BrushCache brushCache, PreflopDiagramSize size)
        {
            CellEdge = cellEdge;
            Cells = cells;
            this.brushCache = brushCache;
            typeface = new Typeface(FontProvider.Arial, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

            // Adorners are set in the Loaded handler, so they are only attached after the element
            // has entered the visual tree.
            Loaded += (s, e) =>
            {
                PreflopDiagramHelper.SetAdorners(this, size);
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRender(DrawingContext dc)
        {
            // A cell that is none of raise-only, call-only or double is not painted.
            foreach (var cell in Cells)
            {
                if (cell.IsRaiseOnlyCell)
                {
                    dc.DrawRectangle(brushCache.GetBrush(cell.RaiseColor), null, new Rect(cell.Column * CellEdge, cell.Row * CellEdge, CellEdge, CellEdge));

                    if (cell.RaiseHandsCountString != null)
                    {
                        var handsCount = CreateFormattedText(cell.RaiseHandsCountString, cell.RaiseHandsCountBrush, cell.RaiseHandsCountFontSize);
                        // Centres the label horizontally and in the lower half. With CellEdge 40
                        // and a 10×12 label, the offset is x=(40-10)/2=15 and y=20+(20-12)/2=24.
                        // GetCellPoint then shifts this by column and row.
                        dc.DrawText(handsCount, GetCellPoint(new Point((CellEdge - handsCount.Width) / 2, CellEdge / 2 + (CellEdge / 2 - handsCount.Height) / 2), cell));
                    }
                }
                else if (cell.IsCallOnlyCell)
                {
                    dc.DrawRectangle(brushCache.GetBrush(cell.CallColor), null, new Rect(cell.Column * CellEdge, cell.Row * CellEdge, CellEdge, CellEdge));

                    if (cell.CallHandsCountString != null)
                    {
                        var handsCount = CreateFormattedText(cell.CallHandsCountString, cell.CallHandsCountBrush, cell.CallHandsCountFontSize);
                        dc.DrawText(handsCount, GetCellPoint(new Point((CellEdge - handsCount.Width) / 2, CellEdge / 2 + (CellEdge / 2 - handsCount.Height) / 2), cell));
                    }
                }
                else if (cell.IsDoubleCell)
                {
                    dc.DrawGeometry(brushCache.GetBrush(cell.RaiseColor), null, PreflopDiagramGeomertiesCache.GetRaiseTriangle(cell));
                    if (cell.RaiseHandsCountString != null)
                    {
                        var handsCount = CreateFormattedText(cell.RaiseHandsCountString, cell.RaiseHandsCountBrush, cell.RaiseHandsCountFontSize);
                        // The raise label is centred in the left half of the lower band: with edge
                        // 40 and width 10, x=(20-10)/2=5.
                        dc.DrawText(handsCount, GetCellPoint(new Point((CellEdge / 2 - handsCount.Width) / 2, CellEdge / 2 + (CellEdge / 2 - handsCount.Height) / 2), cell));
                    }

                    if (cell.CallHandsCountString != null)
                    {
                        // The call shape includes an ellipse only when there is a call count to
                        // show. Otherwise the plain triangle below is drawn.
                        dc.DrawGeometry(brushCache.GetBrush(cell.CallColor), null, PreflopDiagramGeomertiesCache.GetCallTriangleWithEllipse(cell));

                        var handsCount = CreateFormattedText(cell.CallHandsCountString, cell.CallHandsCountBrush, cell.CallHandsCountFontSize);
                        // The call label is centred in the right half: with edge 40 and width 10,
                        // x=20+5=25.
                        dc.DrawText(handsCount, GetCellPoint(new Point(CellEdge / 2 + (CellEdge / 2 - handsCount.Width) / 2, CellEdge / 2 + (CellEdge / 2 - handsCount.Height) / 2), cell));
                    }
                    else
                    {
                        dc.DrawGeometry(brushCache.GetBrush(cell.CallColor), null, PreflopDiagramGeomertiesCache.GetCallTriangle(cell));
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FormattedText CreateFormattedText(string text, string brush, double fontSize)
        {
            // A new FormattedText is built on every render, laid out left to right with invariant
            // culture.
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, fontSize, brushCache.GetBrush(brush));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point GetCellPoint(Point relativePoint, PreflopDiagramCellRenderData cell)
        {
            // Converts an offset inside a cell into element coordinates by adding the cell's
            // column and row origin.
            return new Point(cell.Column * CellEdge + relativePoint.X, cell.Row * CellEdge + relativePoint.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetHitedDrawnElement(Point point)
        {
            // Rect.Contains includes the edges, so a point on a shared border matches whichever
            // cell comes first in Cells.
            var cell = Cells.FirstOrDefault(x => IsPointInCircle(x.Column, x.Row, point, x.CellEdge));
            if (cell == null)
            {
                return null;
            }

            if (!cell.IsRaiseFilter.HasValue)
            {
                // When no raise filter is set, the whole cell is returned with all its hand ids
                // and a null raise flag.
                return new PreflopDiagramCellDrawnElement(cell.GetAllHandsIds().ToList(), null, cell.CellNmb);
            }

            if (cell.IsCallOnlyCell)
            {
                return new PreflopDiagramCellDrawnElement(cell.CallHands, false, cell.CellNmb);
            }
            if (cell.IsRaiseOnlyCell)
            {
                return new PreflopDiagramCellDrawnElement(cell.RaiseHands, true, cell.CellNmb);
            }

            // Moves the point into cell-local coordinates, so it can be tested against a geometry
            // built at the origin with this cell's edge.
            var movedPoint = point.Shift(-cell.Column * cell.CellEdge, -cell.Row * cell.CellEdge);
            // Hits inside the call shape with its ellipse return the call hands. Any other point
            // in a double cell counts as raise.
            if (PreflopDiagramGeomertiesCache.CreateCallWithEllipseGeometry(cell.CellEdge, 0, 0).FillContains(movedPoint))
            {
                return new PreflopDiagramCellDrawnElement(cell.CallHands, false, cell.CellNmb);
            }
            else
            {
                return new PreflopDiagramCellDrawnElement(cell.RaiseHands, true, cell.CellNmb);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPointInCircle(int column, int row, Point point, double edge)
        {
            // Tests the point against the cell's full square, not a circle.
            var area = new Rect(column * edge, row * edge, edge, edge);
            return area.Contains(point);
        }

    }
}
