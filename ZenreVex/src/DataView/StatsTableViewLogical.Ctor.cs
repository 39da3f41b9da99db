using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
  public partial class StatsTableViewLogical
  {
    /// <summary>
    /// A grid of the table's size whose columns and rows fit their cells. Cells with content are
    /// shown; at a table a cell with display options is shown only when they hit at the hand's
    /// start, and is kept in NotShownCells to appear later (see OnDynamicDisplayDataChanged).
    /// </summary>
    public StatsTableViewLogical(StatsTable statTable, StatisticsViewData data, StatisticsViewContext context)
    {
      StatTable = statTable;
      this.data = data;
      this.context = context;
      ShownCells = new Dictionary<StatsTableCell, FrameworkElementLogical>();
      NotShownCells = new List<StatsTableCell>();

      for (int column = 0; column < statTable.ColumnCount; column++)
        Columns.Add(GridLength.Auto);
      for (int row = 0; row < statTable.RowCount; row++)
        Rows.Add(GridLength.Auto);

      ProcessCellsToShow(statTable.Cells ?? new List<StatsTableCell>(), statTable, cell =>
      {
        if (cell.DisplayOptions == null || data.CurrentHand == null ||
            DisplayOptionsHelper.HitsOnHandStart(data.CurrentHand, data.PlayerInHand, data.CurrentHand.HeroPlayer, cell.DisplayOptions,
              data.HandsCount, !data.IsReg, data.GameTypeStatData, cell.ContentFilterId ?? 0))
          CreateAndAddCellView(cell);
        else
          NotShownCells.Add(cell);
      }, cell => { /* a cell with nothing to show is dropped */ });
    }
  }
}
