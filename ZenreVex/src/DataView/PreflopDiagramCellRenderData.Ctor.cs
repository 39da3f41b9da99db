using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramCellRenderData
    {
        /// <summary>
        /// Shades of the raise and call colours, lightest first: a cell is coloured by how full it
        /// is against the average cell of its kind (below half, below average, below twice, above).
        /// </summary>
        private static readonly string[] RaiseShades = { "#F4B6B6", "#E57373", "#D32F2F", "#8E1B1B" };
        private static readonly string[] CallShades = { "#B3D4F5", "#64A5E8", "#1E74C8", "#0D437A" };

        /// <param name="cellNmb">Cell of the grid, 0 to 168.</param>
        /// <param name="raiseHands">Ids of the cell's raise hands.</param>
        /// <param name="callHands">Ids of the cell's call hands.</param>
        /// <param name="callWeightSum">Average fill of the cells with call hands (hands over combinations).</param>
        /// <param name="raiseWeightSum">Average fill of the cells with raise hands.</param>
        /// <param name="isRaiseFilter">See IsRaiseFilter.</param>
        /// <param name="player">Player the cell was filled for.</param>
        /// <param name="twoRanges">The diagram shows raises and calls together, so a cell with both is split in two.</param>
        /// <param name="size">Size the diagram is drawn in.</param>
        public PreflopDiagramCellRenderData(byte cellNmb, List<int> raiseHands, List<int> callHands, double callWeightSum, double raiseWeightSum,
            bool? isRaiseFilter, NicknameRoom player, bool twoRanges, PreflopDiagramSize size)
        {
            this.isRaiseFilter = isRaiseFilter;
            Row = PreflopDiagramHelper.GetRow(cellNmb);
            Column = PreflopDiagramHelper.GetColumn(cellNmb);
            RaiseHands = raiseHands;
            CallHands = callHands;
            Player = player;
            Size = size;
            CellEdge = size.Edge / 13.0;

            int raises = raiseHands?.Count ?? 0;
            int calls = callHands?.Count ?? 0;
            IsRaiseOnlyCell = raises > 0 && calls == 0;
            IsCallOnlyCell = calls > 0 && raises == 0;
            IsDoubleCell = twoRanges && raises > 0 && calls > 0;
            HasDataToExport = raises + calls > 0;

            int weight = PreflopDiagramHelper.GetCellWeight(cellNmb);
            RaiseColor = Shade(RaiseShades, raises, weight, raiseWeightSum);
            CallColor = Shade(CallShades, calls, weight, callWeightSum);

            if (!size.ShowHandsCounts)
                return;

            double fontSize = size.HandsCountFontSizeReduced > 0 ? size.HandsCountFontSizeReduced : size.CellAbbrFontSize * 0.75;
            if (raises > 0)
            {
                RaiseHandsCountString = GetTrimedValue(raises, IsDoubleCell);
                RaiseHandsCountBrush = HandsCountWhiteBackground;
                RaiseHandsCountFontSize = fontSize;
            }

            if (calls > 0)
            {
                CallHandsCountString = GetTrimedValue(calls, IsDoubleCell);
                CallHandsCountBrush = HandsCountWhiteBackground;
                CallHandsCountFontSize = fontSize;
            }
        }

        /// <summary>
        /// Null for a cell without hands of the kind.
        /// </summary>
        private static string Shade(string[] shades, int handsCount, int cellWeight, double averageFill)
        {
            if (handsCount == 0)
                return null;
            double relative = averageFill > 0 ? (double)handsCount / cellWeight / averageFill : 1;
            return relative < 0.5 ? shades[0] : relative < 1 ? shades[1] : relative < 2 ? shades[2] : shades[3];
        }
    }
}
