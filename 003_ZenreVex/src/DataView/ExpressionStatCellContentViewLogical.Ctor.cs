using ZenreVex.Model;

namespace ZenreVex.DataView
{
  public partial class ExpressionStatCellContentViewLogical
  {
    /// <summary>
    /// The cell's value is evaluated at once from the player's stats of the game type.
    /// </summary>
    public ExpressionStatCellContentViewLogical(StatCellContent<ExpressionStat> cell, StatisticsViewData data, StatisticsViewContext context)
    {
      _cell = cell;
      _statsViewData = data;
      _viewContext = context;
      VerticalAlignment = cell.VerticalAlignment;
      HorizontalAlignment = cell.HorizontalAlignment;
      Update();
    }
  }
}
