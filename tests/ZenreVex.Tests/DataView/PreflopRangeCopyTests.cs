using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.DataView.Services;
using ZenreVex.Poker;

namespace ZenreVex.Tests.DataView
{
    public class PreflopRangeCopyTests
    {
        // AA 6 of 6 combinations, AKs 2 of 4, AKo 5 of 12: fills 1, 0.5, 0.42.
        private const double AverageFill = (1 + 0.5 + 5 / 12.0) / 3;

        /// <summary>
        /// A cell of a raise chart (cell 0 is AA, 1 AKs, 13 AKo) with that many raise hands.
        /// </summary>
        private static PreflopDiagramCellRenderData Cell(byte cellNmb, int hands)
        {
            return new PreflopDiagramCellRenderData(cellNmb, Enumerable.Range(1, hands).ToList(), new List<int>(), 0, AverageFill, true,
                new NicknameRoom(), false, new PreflopDiagramSize { Edge = 208 });
        }

        [Fact]
        public void RangeIsCopiedInTheThreeFormats()
        {
            var cells = new List<PreflopDiagramCellRenderData> { Cell(13, 5), Cell(0, 6), Cell(1, 2), Cell(2, 0) };

            Assert.Equal("AA,AKs:0.5,AKo:0.42", PreflopDiagramExportHelper.ExportOneCellOneWeight(cells, ExportPreflopRangeFormats.SimplePostflop).ToString());
            Assert.Equal("AA,[50]AKs[/50],[42]AKo[/42]", PreflopDiagramExportHelper.ExportOneCellOneWeight(cells, ExportPreflopRangeFormats.CardrunnersEV).ToString());
            // AKs and AKo are near the average fill, so they take one colour and share the mean of
            // their weights; AA, twice as full, has a darker one.
            Assert.Equal(cells[2].RaiseColor, cells[0].RaiseColor);
            Assert.NotEqual(cells[1].RaiseColor, cells[0].RaiseColor);
            Assert.Equal("AA,AKs:0.46,AKo:0.46", PreflopDiagramExportHelper.ExportOneColorOneWeight(cells, true, ExportPreflopRangeFormats.SimplePostflop).ToString());
            Assert.Equal(string.Join(System.Environment.NewLine, "AA: 6", "AKs: 2", "AKo: 5", ""), PreflopDiagramExportHelper.ExportNumbers(cells).ToString());
            Assert.Null(PreflopDiagramExportHelper.ExportOneCellOneWeight(new List<PreflopDiagramCellRenderData> { Cell(2, 0) }, ExportPreflopRangeFormats.SimplePostflop));
        }
    }
}
