using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZenreVex.DataView.Services;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Writes the preflop chart's cells as range text for the clipboard. A cell's frequency is its
    /// hands count over its combinations (6, 4 or 12); weights are frequencies relative to the most
    /// frequent cell, so that cell has weight 1. Cells go in chart order, AA first.
    /// SimplePostflop: "AA,AKs:0.5,..."; CardrunnersEV: full-weight hands plain, the others in
    /// "[50]AKs,AQs[/50]" blocks of percent weights.
    /// </summary>
    public static class PreflopDiagramExportHelper
    {
        /// <summary>
        /// "AA: 3" per line: the hands count of each cell that has hands.
        /// </summary>
        public static StringBuilder ExportNumbers(List<PreflopDiagramCellRenderData> cells)
        {
            StringBuilder sb = new StringBuilder();
            foreach (PreflopDiagramCellRenderData cell in ExportedCells(cells))
                sb.Append(cell.CellNmb.ToPreflopCellAbbr()).Append(": ").Append(cell.BaseFilterHandsCount).AppendLine();
            return sb;
        }

        /// <summary>
        /// Each cell with its own weight. Null when no cell has hands.
        /// </summary>
        public static StringBuilder? ExportOneCellOneWeight(List<PreflopDiagramCellRenderData> cells, ExportPreflopRangeFormats format)
        {
            List<PreflopDiagramCellRenderData> exported = ExportedCells(cells).ToList();
            if (exported.Count == 0)
                return null;

            double max = exported.Max(Frequency);
            return Write(exported.Select(x => (x.CellNmb, Frequency(x) / max)), format);
        }

        /// <summary>
        /// The cells of one colour (raise or call colour, as isRaise says) share one weight: the
        /// mean weight of those cells. Null when no cell has hands.
        /// </summary>
        public static StringBuilder? ExportOneColorOneWeight(List<PreflopDiagramCellRenderData> cells, bool isRaise, ExportPreflopRangeFormats format)
        {
            List<PreflopDiagramCellRenderData> exported = ExportedCells(cells).ToList();
            if (exported.Count == 0)
                return null;

            double max = exported.Max(Frequency);
            Dictionary<string, double> colorWeights = exported
                .GroupBy(x => (isRaise ? x.RaiseColor : x.CallColor) ?? string.Empty)
                .ToDictionary(g => g.Key, g => g.Average(x => Frequency(x) / max));
            return Write(exported.Select(x => (x.CellNmb, colorWeights[(isRaise ? x.RaiseColor : x.CallColor) ?? string.Empty])), format);
        }

        private static IEnumerable<PreflopDiagramCellRenderData> ExportedCells(List<PreflopDiagramCellRenderData> cells)
        {
            return cells.Where(x => x.HasDataToExport && x.BaseFilterHandsCount > 0).OrderBy(x => x.CellNmb);
        }

        private static double Frequency(PreflopDiagramCellRenderData cell)
        {
            return (double)cell.BaseFilterHandsCount / PreflopDiagramHelper.GetCellWeight(cell.CellNmb);
        }

        private static StringBuilder Write(IEnumerable<(int CellNmb, double Weight)> weights, ExportPreflopRangeFormats format)
        {
            StringBuilder sb = new StringBuilder();
            if (format == ExportPreflopRangeFormats.CardrunnersEV)
            {
                // Full weight first, then one block per percent, highest first.
                foreach (IGrouping<int, (int CellNmb, double Weight)> group in weights
                             .GroupBy(x => (int)Math.Round(x.Weight * 100))
                             .OrderByDescending(g => g.Key))
                {
                    string hands = string.Join(",", group.Select(x => x.CellNmb.ToPreflopCellAbbr()));
                    if (sb.Length > 0)
                        sb.Append(',');
                    if (group.Key >= 100)
                        sb.Append(hands);
                    else
                        sb.Append('[').Append(group.Key).Append(']').Append(hands).Append("[/").Append(group.Key).Append(']');
                }
                return sb;
            }

            foreach ((int cellNmb, double weight) in weights)
            {
                if (sb.Length > 0)
                    sb.Append(',');
                sb.Append(cellNmb.ToPreflopCellAbbr());
                double rounded = Math.Round(weight, 2);
                if (rounded < 1)
                    sb.Append(':').Append(rounded.ToString("0.##", CultureInfo.InvariantCulture));
            }
            return sb;
        }
    }
}
