/*
 * Shows the showdown board cards as a draggable, bordered HUD view and keeps board views with
 * equal HudDeltaParams moving together. OnBoardChanged stores the board string and sets
 * RequiresUpdate, and GetRootView builds the view from that string or returns null when no board
 * is set. Dragging the view publishes a ShowdownBoardViewMoved event whose delta is relative to
 * the table's prescale client area. OnViewMoved applies that delta to every other instance with
 * matching params and ignores the event its own instance sent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Hud.Helpers;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud.Controls {
  public partial class ShowdownHudBoardViewLogical : FrameworkElementLogical {
    private readonly HudDeltaParams m_hudDeltaParams;
    private string m_board;
    private readonly StatisticsViewContext m_viewContext;

    public HudDeltaParams HudDeltaParams {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return m_hudDeltaParams; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnBoardChanged(string board) {
      // A null board is ignored, so the last stored board stays; an empty or blank string is
      // stored, and GetRootView then builds no view.
      if (board == null) {
        return;
      }
      m_board = board;
      RequiresUpdate = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override FrameworkElement GetRootView() {
      Border border = null;

      if (!string.IsNullOrWhiteSpace(m_board)) {
        border = CardsStringToViewConverter.Convert(m_board)
          .HideAfterLoaded(8000)
          .WithMargin(4, 2, 4, 2)
          .PackIntoBorder("#323232".ToBrush(), 3);
      }

      // Without a board there is no view, so no move handlers are bound.
      if (border == null) { return null; }

      HudMovingHelper.BindToMovingEvents(border, OnMoved);
      return SetProperties(border);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnMoved(object sender, global::Common.MovingHelper.MovedEventArgs args) {
      FrameworkElement element = (FrameworkElement)sender;
      Rect? deltaBaseRect = m_viewContext.TableHudManager?.GetTablePrescaleClientArea();

      // The delta can only be made relative once the table area is known, and the element must sit
      // in a Grid.
      if (deltaBaseRect == null || !(element.Parent is Grid)) {
        return;
      }
      Point laterInParentGridShift = HudMovingHelper.GetDeltaRelativeSize(deltaBaseRect.Value, args.Delta);

      // If the drag left the parent grid, the shift that returns the element to the visible area
      // is added, so other views get the corrected delta.
      if (element.IsOutParentGrid()) {
        laterInParentGridShift = laterInParentGridShift.Shift(element.ShiftToVisibleArea(deltaBaseRect.Value));
      }
      global::Common.Workflow.EventAggregator.GetEvent<ShowdownBoardViewMoved>().Publish(new ShowdownBoardViewMovedEventArgs {
        Delta = laterInParentGridShift,
        ViewLogical = this,
      });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnViewMoved(ShowdownBoardViewMovedEventArgs eventArgs) {
      // Return if board is empty
      if (RootView == null) { return; }

      // The sender has already moved by being dragged, so applying the delta again would move it
      // twice.
      if (eventArgs.ViewLogical == this) { return; }
      HudDeltaParams targetHudDeltaParams = eventArgs.ViewLogical.HudDeltaParams;
      HudDeltaParams ourHudDeltaParams = HudDeltaParams;
      // Views whose HudDeltaParams differ do not follow the move.
      if (!targetHudDeltaParams.Equals(ourHudDeltaParams)) {
        return;
      }
      Rect? deltaBaseRect = m_viewContext.TableHudManager?.GetTablePrescaleClientArea();

      if (deltaBaseRect.HasValue) {
        RootView.ShiftByRelativeDelta(deltaBaseRect.Value, eventArgs.Delta);
      }
    }
  }
}
