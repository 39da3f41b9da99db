/*
 * Builds the WPF border for one stat item in a HUD and wires its mouse handling. When the border
 * is dragged, the move is kept inside the parent grid, turned into a delta relative to the
 * prescaled table client area, and published through the event aggregator. Items with matching
 * HudDeltaParams turn that delta back into pixels and shift their own margins. A left click opens
 * the statistics popup, and a double click toggles table stats mode through the table HUD manager.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using static Common.MovingHelper;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Entities;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using ZenreVex.Poker;
using MaterialGglDesign;

namespace ZenreVex.DataView
{
	public partial class StatPageItemViewLogical : BorderLogical, IDoubleClickObserver
	{
		public readonly StatisticsViewContext Context;

		public StatPageItem StatPageItem { get; set; }
		public StatisticsViewData Data { get; set; }

		public HudDeltaParams HudDeltaParams { get; set; }

		public int SeatNmbInHud { get; set; }

		public NicknameRoom Player { get; set; }

		#region logical class methods

		public override FrameworkElement GetRootView()
		{
			var border = (Border)UpdateView(new BorderlessEmptyBorder());
			if (Context.IsHud)
			{
				// Dragging is wired only for HUD items outside an inner popup.
				if (!Context.IsInnerPopup)
					border.BindToMovingEvents(OnStatPageItemMoved);

				border.MouseLeftButtonDown += OnMouseLeftButtonDown;

				// Giving the border a background makes its whole area hit-testable, so clicks and
				// drags register between the child elements.
				border.Background = "#01000000".ToBrush();
				
				if (Context.IsTableStatsMode && !Context.IsAnonimousTable && !Context.IsHudOnHero)
				{
					border.BorderThickness = new Thickness(1);
					border.BorderBrush = Brushes.LightBlue;
					border.CornerRadius = new CornerRadius(2);
				}
			}

			// Replayer and anonymous-table items return here, before the double-click observer is
			// attached.
			if (Context.IsReplayer || Context.IsAnonimousTable)
				return border;

			if (Context.IsHud && !Context.IsStatisticsProhibited)
			{
				DoubleClickHelper.SetByRightClick(border, true);
				DoubleClickHelper.SetDoubleClickObserver(border, this);
			}
			return border;
		}

		private void OnStatPageItemMoved(object sender, MovedEventArgs delta)
		{
			try
			{
				var border = (Border)sender;

				FrameworkElement frameworkElement = ((FrameworkElement)border.Child);
				// Without a table client area or a parent grid, nothing is published and the drag
				// has no effect on other items.
				var ct = Context.TableHudManager?.GetTableClientArea();
				var parent = border.FindParent<Grid>();
				if (ct != null && parent != null)
				{
					var hudTableArea = HudScaleHelper.GetHudTableArea(ct.Value);
					var clientAreasize = hudTableArea.PrescaledClientAreaSize;
					// The pixel delta becomes a fraction of the prescaled client area, so items on
					// tables of other sizes can apply it.
					var relativeDelta = HudMovingHelper.GetDeltaRelativeSize(hudTableArea.PrescaledClientArea, delta.Delta);

					// A ClippingBorder child is unwrapped so that bounds are checked against the
					// real content size.
					FrameworkElement s = 
						(FrameworkElement)(frameworkElement as ClippingBorder)?.Child
						?? frameworkElement;
					frameworkElement = s;
					var oldMargin = border.Margin;
					if (border.Margin.Left < 0
						|| border.Margin.Top < 0
						|| border.Margin.Left + frameworkElement.ActualWidth > parent.ActualWidth - 1
						|| border.Margin.Top + frameworkElement.ActualHeight > parent.ActualHeight - 1) //коррекция вылета за экран если спрайт слишком большой
					{
						// Example: parent width 800, content width 100 and left margin 750 give
						// min(698, 750) = 698.
						border.Margin = new Thickness(
							Math.Min(parent.ActualWidth - frameworkElement.ActualWidth - 2, Math.Max(0, border.Margin.Left)),
							Math.Min(parent.ActualHeight - frameworkElement.ActualHeight - 2, Math.Max(0, border.Margin.Top)),
							0, 0);

						// The published delta gets the clamp correction as well; in that example
						// it gains (698 - 750) / client width, so the other items stop where this
						// one does.
						relativeDelta = relativeDelta.Shift(
							(border.Margin.Left - oldMargin.Left) / clientAreasize.Width,
							(border.Margin.Top - oldMargin.Top) / clientAreasize.Height);
					}

					Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>()
						.Publish(new StatPageItemMovedInHudEventArgs { StatPageItemViewLogical = this, Delta = relativeDelta });
				}
			}
			catch (Exception e)
			{
				LogSessions.Hud.LogExceptionUnique($"in {nameof(OnStatPageItemMoved)}", e, null, Gurock.SmartInspect.Level.Warning);
			}
		}

		private void OnStatPageItemMoved(StatPageItemMovedInHudEventArgs args)
		{
			if (RootView != null)
				OnStatPageItemMoved(args, RootView);
		}


		private void OnStatPageItemMoved(StatPageItemMovedInHudEventArgs args, FrameworkElement element)
		{
			// The item that published the move is skipped.
			if (args.StatPageItemViewLogical == this)
				return;

			HudDeltaParams hudDeltaParams = args.StatPageItemViewLogical.HudDeltaParams;
			if (!hudDeltaParams.EqualsIgnoringIsReplayer(HudDeltaParams))
				return;

			// Unless the replayer setting allows syncing, items in the replayer and items at the
			// live table do not move each other.
			if (!ConfigReplayer.I.SynscronizeHUDWithRealGame && Context.IsReplayer != args.StatPageItemViewLogical.Context.IsReplayer)
				return;

			var ct = Context.TableHudManager?.GetTableClientArea();
			if (ct != null)
			{
				var clientAreaSize = HudScaleHelper.GetHudTableArea(ct.Value).PrescaledClientAreaSize;
				// The relative delta becomes pixels for this table; for example, Delta.X 0.05 with
				// a width of 800 shifts the margin by 40.
				element.ShiftMargin(clientAreaSize.Width * args.Delta.X, clientAreaSize.Height * args.Delta.Y);
			}
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (ConfigHudGeneral.I.DisablePopups || Context.IsStatisticsProhibited)
				return;

			// The popup gets a new context that copies the restriction and mode flags, and it
			// carries the table Psd only in table stats mode.
			StatisticsPopupService.ShowMainPopup(Player.Nickname, Player.Room, Data.GameTypeOption,
				new StatisticsViewContext
				{
					IsRestrictionsApplied = Context.IsRestrictionsApplied,
					IsPreflopChartsRestricted = Context.IsPreflopChartsRestricted,
					IsTableStatsMode = Context.IsTableStatsMode,
					IsAnonimousTable = Context.IsAnonimousTable,
					IsLive = Context.IsLive,
					TablePsd = Context.IsTableStatsMode ? Data.Psd : null
				},
				null, null, false);
		}

		#endregion

		public void OnDoubleClick()
		{
			// Double clicks are ignored while the current hand is a zoom hand.
			if (Context.TableHudManager.CurrentHudData.Hand.IsZoom)
				return;
			if (!Context.IsStatisticsProhibited)
			{
				Context.TableStatsMode(!Context.IsTableStatsMode);
				// The manager is told the new mode for this player's nickname after the context
				// flag flips.
				Context.TableHudManager.HandleTableStatsModeSwitch(Player.Nickname, Context.IsTableStatsMode);
			}
		}

		public override string ToString()
		{
			return $"{Player.Nickname}: {StatPageItem.Content?.GetType().Name}";
		}
	}
}
