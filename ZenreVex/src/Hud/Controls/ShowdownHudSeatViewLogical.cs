/*
 * Shows one seat's showdown cards and, when known, all-in equity as a small framed panel that
 * hides itself after loading. Updates arrive through OnShowdownSeatHudInfoChanged, which keeps
 * only info for this seat. Dragging the panel publishes its move as a delta relative to the table
 * area. Other seat views with equal HudDeltaParams apply that delta, so the panels move as one
 * group.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Hud.Entities;
using ZenreVex.Hud.Helpers;

namespace ZenreVex.Hud.Controls
{
	public partial class ShowdownHudSeatViewLogical : FrameworkElementLogical
	{
		private readonly int seatNmb;
		private readonly StatisticsViewContext context;
		public readonly HudDeltaParams HudDeltaParams;
		private ShowdownSeatHudInfo seatInfo;

		public int SeatNmb => seatNmb;

		public override FrameworkElement GetRootView()
		{
			// With no cards there is no view; null is returned.
			if (seatInfo?.Cards != null)
			{
				StackPanel stackPanel = new StackPanel()
					.WithChildren
					(
						CardsStringToViewConverter.Convert(seatInfo.Cards.AbbreviationAhJs)
							.PackIntoBorder("#323232".ToBrush(), 3d)
							.WithPadding(4d)
					);

				if (seatInfo.AllinEquity.HasValue)
				{
					stackPanel.AddChild(new TextBlock
					{
						Text = $"{seatInfo.AllinEquity.Value.Rounded(0)}%",
						Foreground = Brushes.White,
						FontSize = 13d
					}.AlignToCenter());
				}

				Border border = stackPanel.PackIntoBorder("#323232".ToBrush(), 0.7).WithPadding(4d);
				HudMovingHelper.BindToMovingEvents(border, OnControlMoved);
				border.ToolTip = seatInfo.Nickname;
				return SetProperties(border).HideAfterLoaded(8000);
			}
			return null;
		}

		public void OnShowdownSeatHudInfoChanged(ShowdownSeatHudInfo info)
		{
			if (info.SeatNmb == SeatNmb)
			{
				seatInfo = info;
				// Only flags the view as stale; nothing is rebuilt here.
				RequiresUpdate = true;
			}
		}

		private void OnControlMoved(object sender, MovingHelper.MovedEventArgs e)
		{
			FrameworkElement frameworkElement = (FrameworkElement)sender;
			Rect? tablePrescaleClientArea = context.TableHudManager?.GetTablePrescaleClientArea();
			// Without a known table area or a Grid parent the move is not shared.
			if (!tablePrescaleClientArea.HasValue || !(frameworkElement.Parent is Grid))
			{
				return;
			}

			Rect value = tablePrescaleClientArea.Value;
			// The pixel delta is made relative to the table area, so views on tables of other
			// sizes move proportionally.
			Point delta = HudMovingHelper.GetDeltaRelativeSize(value, e.Delta);
			if (HudMovingHelper.IsOutParentGrid(frameworkElement))
			{
				// When the drag leaves the parent grid, the delta also includes the shift that
				// brings the panel back into view.
				delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(frameworkElement, value));
			}
			EventAggregator.GetEvent<ShowdownSeatViewMoved>().Publish(new ShowdownSeatViewMovedEventArgs
			{
				Delta = delta, 
				ViewLogical = this
			});
		}

		private void OnControlMoved(ShowdownSeatViewMovedEventArgs obj)
		{
			// The sender has already moved itself, and views that are not rendered or have
			// different HudDeltaParams must not follow.
			if (RootView == null || obj.ViewLogical == this || !obj.ViewLogical.HudDeltaParams.Equals(HudDeltaParams))
			{
				return;
			}

			Rect? tablePrescaleClientArea = context.TableHudManager?.GetTablePrescaleClientArea();
			if (tablePrescaleClientArea.HasValue)
			{
				HudMovingHelper.ShiftByRelativeDelta(RootView, tablePrescaleClientArea.Value, obj.Delta);
			}
		}
	}
}
