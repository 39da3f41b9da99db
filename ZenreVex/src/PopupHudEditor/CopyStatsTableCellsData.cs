using System.Collections.Generic;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cells on the program's clipboard: their models moved so the top left of the copied block is
    /// column 0, row 0, and where they came from. Cut cells paste once.
    /// </summary>
    public class CopyStatsTableCellsData
    {
        public CopyStatsTableCellsData(List<StatsTableCell> cells, bool toCut, StatsTableViewModel sourceTable, int minColumn, int minRow)
        {
            Cells = cells;
            IsCut = toCut;
            SourceTable = sourceTable;
            MinColumn = minColumn;
            MinRow = minRow;
        }

        public List<StatsTableCell> Cells { get; }

        public bool IsCut { get; }

        public StatsTableViewModel SourceTable { get; }

        public int MinColumn { get; }

        public int MinRow { get; }
    }
}
