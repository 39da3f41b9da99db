/*
 * Lays out a stats table's cells as logical views on a WPF grid and keeps the shown set in step
 * with the player's state during a hand. Shown cells sit in ShownCells, each paired with the
 * BorderLogical wrapper that CreateAndAddCellView builds around the view from
 * GetContentLogicalView. Held-back candidates wait in NotShownCells. OnDynamicDisplayDataChanged
 * and OnPlayerFolded move cells between the two collections, add or remove child views and set
 * RequiresUpdate when the set changes, with ProcessCellsToShow deciding which empty cells stay.
 * GetRootView builds the grid, and AddChild, RemoveChild and GetChildrenViews unwrap the same grid
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using ZenreVex.Model.Interfaces;
using ZenreVex.Telemetry;
using MaterialGglDesign;

namespace ZenreVex.DataView
{
  public partial class StatsTableViewLogical : GridLogical
  {      
    /// <summary>
    /// The table definition; its DisplayAsTableInHud, RowCount and ColumnCount drive both the grid
    /// layout and the empty-cell rule in ProcessCellsToShow.
    /// </summary>
    public StatsTable StatTable { get; set; }

    /// <summary>
    /// Applied as a minimum column width outside the HUD only; HUD grids use 0.
    /// </summary>
    public const double MinColumnWidth = 15;

    public const double MinRowHeight = 10;

    private readonly StatisticsViewData data;
    private readonly StatisticsViewContext context;
    
    /// <summary>
    /// Maps each shown cell to its BorderLogical wrapper; that wrapper is the child removed from
    /// Children when the cell is hidden.
    /// </summary>
    public Dictionary<StatsTableCell, FrameworkElementLogical> ShownCells;
    /// <summary>
    /// Cells held back and re-checked by OnDynamicDisplayDataChanged; cells hidden by dynamic
    /// options, and in the replayer by a fold, are added here.
    /// </summary>
    public List<StatsTableCell> NotShownCells;

    /// <summary>
    /// Мы выставляем этот флаг в true после отработки первого же фолда.
    /// если же мы откатывает фолд, то выставляем в false.
    /// Этот флаг нужен для того чтобы отображать статы, которые должны быть видны только когда игрок завершил раздачу (выложил обе
    /// карты, сфолдил или зашоварил)
    /// </summary>
    public bool HasRemovedCellsDueToPlayerFold { get; private set; } = false;

    /// <summary>
    /// Sorts cells into kept and dropped ones, calling handleCellToShow or handleCellToRemove for
    /// each; cells whose Column or Row reaches ColumnCount or RowCount get neither callback. A cell
    /// with non-default content is shown. A default cell is dropped outside table mode; in table
    /// mode it stays only when its row and its column each hold a non-default cell. Example: data
    /// at (column 0, row 0) and (column 1, row 1) keeps an empty cell at (1, 0) but drops one at
    /// (2, 0) when column 2 has no data.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ProcessCellsToShow(List<StatsTableCell> cells, StatsTable statsTable, Action<StatsTableCell> handleCellToShow, Action<StatsTableCell> handleCellToRemove)
    {
      try
      {
        //This is for detection if there are some empty cells in the table in table mode
        //If there are we need to delete this cell.
        bool[] rowsWithData = null;
        bool[] columnsWithData = null;

        // The flag arrays exist only in table mode; outside it the short-circuit on
        // DisplayAsTableInHud in the removal test keeps them from being read.
        if (statsTable.DisplayAsTableInHud)
        {
          rowsWithData = new bool[statsTable.RowCount];
          columnsWithData = new bool[statsTable.ColumnCount];

          foreach (var cell in cells.Where(x => x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
          {
            if (!cell.IsContentDefault())
            {
              columnsWithData[cell.Column] = true;
              rowsWithData[cell.Row] = true;
            }
          }
        }

        // Second pass runs after the flags are complete, since a default cell's fate depends on
        // cells that may come later in the list.
        foreach (var cell in cells.Where(x => x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
        {

          if (cell.IsContentDefault())  
            if ( !(statsTable.DisplayAsTableInHud) || rowsWithData[cell.Row]==false || columnsWithData[cell.Column] == false)
            {
              handleCellToRemove(cell);
              continue;
            }

          handleCellToShow?.Invoke(cell);
        }
      }
      catch (IndexOutOfRangeException e)
      {
        // An index error is logged and ends the pass; callbacks already made are not undone.
        LogSessions.Hud.LogException("IndexOutOfRangeException in StatsTableViewLogical.ProcessCellsToShow", e);
      }
    }

    /// <summary>
    /// Wraps the cell's content view in a BorderLogical placed at the cell's column, row and spans,
    /// attaches it as a logical child and records it in ShownCells. Background falls back to
    /// "Transparent"; BorderBrush is set only when the cell's border thickness is not default.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CreateAndAddCellView(StatsTableCell cell)
    {
      // Create inner content.
      FrameworkElementLogical contentLogical = GetContentLogicalView(cell, data, context);

      // Initialize cell view wrapper.
      BorderLogical cellView = new BorderLogical(contentLogical)
      {                
        Background = cell.Background?.Value?.Background ?? "Transparent",
        BorderBrush = cell.BorderThickness.IsDefault() ? null : cell.Border?.Value?.BorderBrush,
        BorderThickness = cell.BorderThickness.ToThickness()
      }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

      // A content view that supplies its own popup helper takes precedence; otherwise a helper is
      // built from the cell content when that content can be assigned a popup.
      if (contentLogical is IAssignPopupHelper contentPopupHelper)
      {
        cellView.AssignPopupHelper = contentPopupHelper;
      }
      else if (cell.Content is IPopupAssignable popupAssignable)
      {
        cellView.AssignPopupHelper =
          new AssignPopupHelper(popupAssignable, data, context);
      }

      // Applies only when the background comes from a template and the cell's filter has the pack
      // id checked here; if the template name contains "Primary", the wrapper takes the cell's
      // alignment and the content gets a fixed 4,4,4,2 margin.
      if (cell.Background != null && cell.Background.TemplateId != 0 &&
        cell.ContentFilterId != null && MultyEntityExtensions.GetEntity<Filter>((int)cell.ContentFilterId)?.PackId?.Contains("h2nofficial") == true)
      {
        var template = MultyEntityExtensions.GetEntity<Template<CellBackground>>(cell.Background.TemplateId);

        if (template != null && template.Name.Contains("Primary"))
        {
          cellView.VerticalAlignment = cell.VerticalAlignment;
          cellView.HorizontalAlignment = cell.HorizontalAlignment;
          cellView.FirstChild.Margin = new Thickness(4,4,4,2);
        }
      }

      AddLogicalChild(cellView);

      // A cell already present keeps its first view in the dictionary; the repeat is reported by a
      // warning and a telemetry event tracked once.
      if (!ShownCells.ContainsKey(cell))
        ShownCells.Add(cell, cellView);
      else
      {
        LogSessions.Main.LogWarning(String.Format("Two links to the same cell in StatsTable : Col = {0}, Row = {1}", cell.Column, cell.Row));
        Telemetric.TrackEventOnce("Two links to the same cell in StatsTable");

      }
                  
    }
    
    /// <summary>
    /// Re-evaluates dynamic display options against displayData in three steps: hide shown cells
    /// whose options no longer match, pick hidden candidates that now match, then filter those
    /// through ProcessCellsToShow before creating their views. Does nothing once the view is
    /// removed from the visual tree.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDynamicDisplayDataChanged(PlayerDynamicDisplayData displayData)
    {
      if (IsRemovedFromVisualTree) { return; }

      List<StatsTableCell> cellsToRemove = new List<StatsTableCell>();

      // Cells without DisplayOptions are not hidden here. Removal from ShownCells is deferred to
      // the loop below because the dictionary is being enumerated.
      foreach (var shownCell in ShownCells.Where(x => x.Key.DisplayOptions != null && !DisplayOptionsHelper.HitsDynamicOptions(x.Key.DisplayOptions, displayData)))
      {
        Children.Remove(shownCell.Value);
        cellsToRemove.Add(shownCell.Key);
      }

      if (cellsToRemove.Count > 0)
        RequiresUpdate = true;

      List<StatsTableCell> cellsToAdd = new List<StatsTableCell>();

      // Runs before the just-hidden cells join NotShownCells, so a cell hidden in this call is not
      // re-added in the same call. Default cells are skipped.
      foreach (var cell in NotShownCells.Where(x => !x.IsDefault()))
      {
        // A candidate needs options that are dynamic, or the replayer with HideHudIfFolded on and
        // the player not folded; its options must also match both the dynamic data and the initial
        // hand, player, hand count and filter conditions, with filter id 0 when none is set.
        if (cell.DisplayOptions != null &&
            (cell.DisplayOptions.HasDynamicOpitons() || (context.IsReplayer && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)) &&
            DisplayOptionsHelper.HitsDynamicOptions(cell.DisplayOptions, displayData) &&
            DisplayOptionsHelper.HitsInitialOptions(data.CurrentHand, data.PlayerInHand, data.CurrentHand.HeroPlayer, cell.DisplayOptions, data.HandsCount, !data.IsReg, data.GameTypeStatData, cell.ContentFilterId ?? 0))
        {
          cellsToAdd.Add(cell);
        }
        else if (context.IsReplayer && cell.DisplayOptions == null && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)
        {
          // In the replayer, cells without options come back whenever the player is not folded,
          // since OnPlayerFolded parks them in NotShownCells there.
          cellsToAdd.Add(cell);
        }
      }

      foreach (var cell in cellsToRemove)
      {
        ShownCells.Remove(cell);
        NotShownCells.Add(cell);
      }

      if (cellsToAdd.Count > 0)
      {
        // Applies the table-mode empty-cell rule to the remaining shown cells plus the candidates,
        // so rows and columns are judged on the final set. The show handler is null and the remove
        // handler drops rejected candidates from cellsToAdd; rejected shown cells are left as they
        // are.
        ProcessCellsToShow(ShownCells.Keys.Union(cellsToAdd).ToList(), StatTable, null, (x) => cellsToAdd.Remove(x));

        if (cellsToAdd.Count > 0)
        {
          RequiresUpdate = true;

          // Each surviving candidate gets a new view and leaves NotShownCells.
          foreach (var cell in cellsToAdd)
          {
            CreateAndAddCellView(cell);
            NotShownCells.Remove(cell);
          }
        }
      }
    }

    /// <summary>
    /// True when any shown cell's content is marked to stay visible after a fold.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasCellsToShowAfterFold()
    {
      return ShownCells.Any(x => x.Key.Content is IShouldBeShownAfterFold);
    }

    public bool HasCellsToShowIfStatisticsProhibited
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return ShownCells.Any(x => x.Key.Content is IShoudBeShownIfStatisticsProhibited);
      }
    }

    /// <summary>
    /// Removes every shown cell whose content is not IShouldBeShownAfterFold, working on a ToList
    /// snapshot because ShownCells changes inside the loop. In the replayer the removed cells go to
    /// NotShownCells, so OnDynamicDisplayDataChanged or OnPlayerFoldRollback can bring them back;
    /// elsewhere they are dropped. The fold flag is set only when at least one cell is removed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnPlayerFolded()
    {
      //We need to remove every cell that must dissapear when player folded.
      List<KeyValuePair<StatsTableCell, FrameworkElementLogical>> shownCellsList = ShownCells.Where(x => !(x.Key.Content is IShouldBeShownAfterFold)).ToList();

      foreach (var cellPair in shownCellsList)
      {
        Children.Remove(cellPair.Value);
        ShownCells.Remove(cellPair.Key);

        if (context.IsReplayer)
          NotShownCells.Add(cellPair.Key);

        HasRemovedCellsDueToPlayerFold = true;
      }

      if (shownCellsList.Count > 0)
        RequiresUpdate = true;
    }

    /// <summary>
    /// Clears the fold flag and reruns the dynamic check with the given data, which re-adds
    /// matching cells from NotShownCells.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnPlayerFoldRollback(PlayerDynamicDisplayData displayData)
    {
      HasRemovedCellsDueToPlayerFold = false;
      OnDynamicDisplayDataChanged(displayData);
    }

    /// <summary>
    /// Maps the cell's content type to its view, placed at the cell's column, row and spans; text,
    /// stat and stack views also get GetPadding as margin, while badge, notes and hands counter
    /// views get none. Case order matters: the first TextCellContent case takes only non-blank
    /// text, so blank text reaches the later case and yields null. A case whose when guard fails,
    /// such as a postflop diagram under restrictions, falls to the default empty GridLogical.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    [SuppressMessage("ReSharper.DPA", "DPA0003: Excessive memory allocations in LOH", MessageId = "type: ZenreVex.DataView.ExpressionStatCellContentViewLogical")]
    public FrameworkElementLogical GetContentLogicalView(StatsTableCell cell, StatisticsViewData data, StatisticsViewContext context)
    {
      switch (cell.Content)
      {
        case TextCellContent content when !string.IsNullOrWhiteSpace(content.Text):
          {
            // Dependency id 0 reuses data as is; otherwise a clone carries the stat data for that
            // id, or null stat data when GameTypeStatData is null.
            var statData = content.ColorRangesDependancyId == 0 ? data : 
              data.Clone()
              .WithStatData(data.GameTypeStatData != null ? data.GameTypeStatData.GetStatData(content.ColorRangesDependancyId) : null);

            return new TextCellContentViewLogical(content, statData, context)
            {
              Margin = GetPadding(cell)
            }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
          }
        case StatCellContent<Filter> _:
          return new FilterCellContentViewLogical(cell.Content as StatCellContent<Filter>, data, context,  cell.Column, cell.Row,  cell.ColumnSpan, cell.RowSpan)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
        case StatCellContent<ExpressionStat> _:
          return new ExpressionStatCellContentViewLogical(cell.Content as StatCellContent<ExpressionStat>, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
        case BadgeCellContent _:
          return new BadgeCellContentViewLogical(cell.Content as BadgeCellContent, data.Player, data.GameTypeOption, context, data)
            .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case PostflopDiagramCellContent _ when !this.context.IsRestrictionsApplied:

          // Min width is 25 per spanned column, so a span of 3 gives 75; min height per spanned
          // row comes from the diagram config, with separate HUD and popup values.
          return new PostflopDiagramViewLogical((PostflopDiagramCellContent) cell.Content, 
              data.Clone().WithStatData(data.GameTypeStatData != null ? data.GameTypeStatData.GetStatData(((PostflopDiagramCellContent) cell.Content).FilterId) : null), 
              context)
            {
              //We need set some arbitrary MinWidth and minHeight because when diagram is in TableStack in parition HUD it needs some space to render.
              MinWidth = cell.ColumnSpan*25,
              MinHeight = cell.RowSpan * (context.IsHud ? ConfigPostflopDiagram.I.MinHeightPerCellInHud : ConfigPostflopDiagram.I.MinHeightPerCellInPopup)
            }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case NotesIconCellContent _ when !this.context.IsRangeResearchReport:
          return new NotesIconViewLogical(data, context)
            .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case HandsCounterCellContent _ when !this.context.IsRangeResearchReport:
          return new HandsCounterViewLogical((HandsCounterCellContent)cell.Content, data.Player, context)
            .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case EffStacksizeCellContent _:
          return new EffStacksizeViewLogical((SystemStatCellContent)cell.Content, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case EffStacksizeVsHeroCellContent _:
          return new EffStacksizeVsHeroViewLogical((SystemStatCellContent)cell.Content, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case StacksizeCellContent _:
          return new StacksizeViewLogical((SystemStatCellContent)cell.Content, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case NicknameCellContent _ when !this.context.IsRangeResearchReport:
          return new NicknameCellContentViewLogical((NicknameCellContent)cell.Content, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case CashWinRateCellContent _:
          return new CashWinRateViewLogical((CashWinRateCellContent)cell.Content, data, context)
          {
            Margin = GetPadding(cell)
          }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

        case TextCellContent _:
          return null;
        default:
          return new GridLogical();
      }
    }

    /// <summary>
    /// Outside the HUD, columns and rows get minimum sizes of 15 and 10; in the HUD both are 0. A
    /// HUD table not shown as a table uses a StackingGrid, while one shown as a table is wrapped in
    /// a ClippingBorder with corner radius 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override FrameworkElement GetRootView()
    {
      Grid grid = (this.context.IsHud && !this.StatTable.DisplayAsTableInHud) ? (Grid) new StackingGrid() : new Grid();
      this.Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition().WithMinWidth(this.context.IsHud ? 0 : MinColumnWidth)));
      this.Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition().WithMinHeight(this.context.IsHud ? 0 : MinRowHeight)));

      if (this.context.IsHud && this.StatTable.DisplayAsTableInHud)
      {
        return new ClippingBorder()
        {
          CornerRadius = new CornerRadius(2),
          Child = (UIElement)grid
        };
      }
      else
      {
        return grid;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void AddChild(FrameworkElement rootView, FrameworkElement child)
    {
      // The root may be the ClippingBorder from GetRootView, so the grid is unwrapped from it;
      // RemoveChild and GetChildrenViews do the same and must stay in step with GetRootView.
      Grid grid = rootView is ClippingBorder clippingborder ? (Grid)clippingborder.Child : rootView.Cast<Grid>();
      grid.Children.Add(child);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
    {
      Grid grid = rootView is ClippingBorder clippingborder ? (Grid)clippingborder.Child : rootView.Cast<Grid>();
      grid.Children.Remove(child);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
    {
      Grid grid = rootView is ClippingBorder clippingborder ? (Grid)clippingborder.Child : rootView.Cast<Grid>();
      return grid.Children.Cast<FrameworkElement>();
    }

    /// <summary>
    /// Builds a text dump of shown views row by row, matching each wrapper by its Row and Column
    /// and printing its first child's ToString plus two spaces, or "Emty " when there is no child.
    /// Columns with no view starting there print nothing, and rows with no shown views add no line.
    /// With no output at all it returns "no_shown_cells".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetCellsString()
    {
      string str = null;
      for (int row = 0; row < Rows.Count; row++)
      {
        List<FrameworkElementLogical> cells = ShownCells.Values.Where(x => x.Row == row).ToList();

        if (cells.Count > 0)
        {
          for (int column = 0; column < Columns.Count;column++)
          {
            var cell = cells.FirstOrDefault(x => x.Column == column);
            if (cell != null)
            {
              if (cell is BorderLogical)
                cell = (cell as BorderLogical).FirstChild;

              if (cell != null)
                str += cell.ToString() + "  ";
              else
                str += "Emty ";
            }
          }
          str += "\n";
        }
      }
      return str ?? "no_shown_cells";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Thickness GetPadding(StatsTableCell cell)
    {
      // With a custom gap in the HUD the cell padding is ignored. Example: GapBetweenStatsX 1
      // and GapBetweenStatsY 5 give left 1 and top 2.
      if (ConfigHudGeneral.I.CustomGapBetweenStats && this.context.IsHud)
        return new Thickness(ConfigHudGeneral.I.GapBetweenStatsX,ConfigHudGeneral.I.GapBetweenStatsY - 3, 0, 0);

      // Otherwise, and always outside the HUD, the cell's own padding is used.
      return cell.Padding.ToThickness();
    }
  }
}
