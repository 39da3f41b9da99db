/*
 * Works out the text and foreground color of a statistics cell whose value comes from evaluating
 * an expression stat against the current game-type stat data. Update rebuilds the font options,
 * evaluates the expression, and chooses a placeholder, an infinity sign or a rounded number, then
 * applies the cell's color ranges. The color can be keyed to a different stat.
 * OnColoraDependancyFilterDataChanged recolors from that stat and sets RequiresUpdate. GetRootView
 * reads the expression stat that Update resolved, so before any Update the tooltip falls back to
 * the not-found message.
 */
using System;
using System.Globalization;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using JetBrains.Annotations;

namespace ZenreVex.DataView
{
  public partial class ExpressionStatCellContentViewLogical : TextBlockLogical
  {
    private readonly StatCellContent<ExpressionStat> _cell;
    private readonly StatisticsViewData _statsViewData;
    private readonly StatisticsViewContext _viewContext;
    private double? _color_value;
    private ExpressionStat _expressionStat;

    public void OnColoraDependancyFilterDataChanged()
    {
      var color = ColorRangesHelper.GetColor(_cell.ColorRanges, _statsViewData.GameTypeStatData?.GetStatData(_cell.ColorRangesDependancyId)?.StatValueDouble())
                  ?? FontOptions.Foreground;
      // Color is null only when GetColor finds no match and Foreground is itself null;
      // RequiresUpdate is raised only on an actual change.
      if (color != null && color != FontOptions.Foreground)
      {
        FontOptions.Foreground = color;
        RequiresUpdate = true;
      }
    }

    public void Update()
    {
      FontOptions = (_cell.FontOptions ?? FontOptions.Default).Clone();
      _expressionStat = _cell.EntityId.GetEntity<ExpressionStat>();
      var v = _expressionStat != null ? ExpressionHelper.TryEvaluate(_expressionStat.Expression, _statsViewData.GameTypeStatData) : null;
      // The placeholder covers four cases: no result, NaN, restrictions on with a stat depending
      // on board or hole cards, or a locked stat whose pack is not purchased.
      if (v == null
          || double.IsNaN(Convert.ToDouble(v, CultureInfo.InvariantCulture))
          || (_viewContext.IsRestrictionsApplied && _expressionStat != null && (_expressionStat.DependsOnBoard() || _expressionStat.DependsOnHoleCardsPs()))
          || (_expressionStat != null && _expressionStat.IsLocked && !_viewContext.IsPackPurchased(_expressionStat.PackId)))
      {
        Text = "--";
      }
      else if (double.IsInfinity(Convert.ToDouble(v, CultureInfo.InvariantCulture)))
      {
        Text = "∞";
      }
      else
      {
        var stat_value        = Convert.ToDouble(v, CultureInfo.InvariantCulture);
        // With the option on, a value of 100 (within the IsAlmostEqual tolerance) is shown as 99.
        if (ConfigDataViewGeneral.I.Display99InsteadOf100 && stat_value.IsAlmostEqual(100))
          stat_value = 99;

        // Below the configured threshold one decimal is kept, so 12.345 becomes "12.3"; otherwise
        // it rounds to a whole number, so 57.6 becomes "58".
        Text                  = StatValueHelper.AddPrecedingZeroIfNeeded(stat_value < ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal
                                                                           ? Math.Round(stat_value, 1).ToString(CultureInfo.InvariantCulture)
                                                                           : Math.Round(stat_value).ToString(CultureInfo.InvariantCulture), _viewContext);

        // Above 1000 the rounded text is replaced by the big-number format; the int cast drops the
        // fraction.
        if (stat_value > 1000)
          Text = BigNumberHelper.GetFormatted((int)stat_value);

        if (_cell.ColorRanges != null && _cell.ColorRanges.Count > 0)
          FontOptions.Foreground = ColorRangesHelper.GetColor(_cell.ColorRanges, Convert.ToDouble(v, CultureInfo.InvariantCulture)) ?? FontOptions.Foreground;
      }

      // This block runs after every branch, including the placeholder ones, so its color overrides
      // the one set just above.
      if (_cell.ColorRanges != null && _cell.ColorRanges.Count > 0)
      {
        // The dependency stat is used only when restrictions are off and an id is set; otherwise
        // the cell's own value is used, with a missing result treated as 0.
        var colorD_depend_on_this_ep_value = !_viewContext.IsRestrictionsApplied && _cell.ColorRangesDependancyId != 0
          ? _statsViewData.GameTypeStatData?.GetStatData(_cell.ColorRangesDependancyId)?.StatValueDouble()
          : Convert.ToDouble(v ?? 0, CultureInfo.InvariantCulture);

        // Under restrictions only the first two color ranges take part.
        FontOptions.Foreground = ColorRangesHelper.GetColor(_viewContext.IsRestrictionsApplied ? _cell.ColorRanges.Take(2).ToList() : _cell.ColorRanges, colorD_depend_on_this_ep_value) ?? FontOptions.Foreground;
      }
    }

    [NotNull]
    public override System.Windows.FrameworkElement GetRootView()
    {
      var text = base.GetRootView().Cast<System.Windows.Controls.TextBlock>();

      text.ToolTip = _expressionStat?.Name ?? $"Expression stat not found ({_cell.EntityId})";
      text.LineStackingStrategy = System.Windows.LineStackingStrategy.BlockLineHeight;
      text.LineHeight = text.FontSize;

      return SetProperties(text);
    }

    public override string ToString()
    {
      return $"{Text} [ES: {_expressionStat?.Name}]";
    }
  }
}
