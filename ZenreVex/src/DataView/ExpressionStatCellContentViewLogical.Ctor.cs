using ZenreVex.Model;

namespace ZenreVex.DataView
{
  public partial class ExpressionStatCellContentViewLogical
  {
    /// <summary>
    /// Shared by all expression cells: it hears each change of statistics once.
    /// </summary>
    private static readonly ExpressionStatChangedEventAggregator statChanged = new ExpressionStatChangedEventAggregator();

    /// <summary>
    /// The cell's value is evaluated at once from the player's stats of the game type, and again
    /// when new hands change a filter of its expression (of any game type: the changes carry the
    /// hand's own game type, not the option's).
    /// </summary>
    public ExpressionStatCellContentViewLogical(StatCellContent<ExpressionStat> cell, StatisticsViewData data, StatisticsViewContext context)
    {
      _cell = cell;
      _statsViewData = data;
      _viewContext = context;
      VerticalAlignment = cell.VerticalAlignment;
      HorizontalAlignment = cell.HorizontalAlignment;
      Update();
      statChanged.Subscribe(cell.EntityId, data.Player, null, OnStatChanged);
    }

    private void OnStatChanged()
    {
      if (IsRemovedFromVisualTree)
      {
        statChanged.Unsubscribe(OnStatChanged);
        return;
      }

      Update();
      RequiresUpdate = true;
    }
  }
}
