/*
 * Builds a preflop hand-grid view of one player's statistics under one filter. It renders either a
 * drawn 13 by 13 diagram or, when restrictions apply, a text list of range groups. Update2 pulls
 * call and raise hand ids per preflop hand number from the stat data and turns them into the Cells
 * list; under restrictions it also files them into PreflopRangeGroupDatas. Update reruns Update2
 * when the newest hand is not yet in any cell. GetRootView renders from those collections, and the
 * hover handlers open hand-list popups linked through PopupTreeHelper so that the mouse-leave
 * handlers can close them as a tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using MaterialGglDesign;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.Services;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
	public partial class PreflopDiagramViewLogical : GridLogical
	{
		private readonly StatisticsViewData data;
		private readonly StatisticsViewContext context;
		private readonly bool isHero;
		private readonly int heroPlayerId;
		private readonly PreflopRangeHoldem definedRange;
		private readonly PreflopDiagramOptions diagramOptions;
		private PreflopDiagramSize diagramSize;
		/// <summary>
		/// Tri-state taken from the filter: true shows raises, false shows calls, null shows both
		/// merged. Update2 only sets it while it is null, so it keeps its value across rebuilds.
		/// </summary>
		private bool? last_action_raise;
		/// <summary>
		/// One render entry per preflop hand number, holding its raise and call hand ids. Update
		/// reads it to check for new hands, and the drawing, hover and export code read it too.
		/// </summary>
		private List<PreflopDiagramCellRenderData> Cells;
		/// <summary>
		/// Static, so brushes built for one diagram are reused by every other instance.
		/// </summary>
		public static BrushCache PreflopDiagramBrushCache = new BrushCache();
		/// <summary>
		/// Filled only when restrictions apply, keyed by the first configured range group that
		/// covers each hand number.
		/// </summary>
		public Dictionary<PreflopRangeGroup, PreflopRangeGroupData> PreflopRangeGroupDatas;
		private static readonly Brush totalBrush = "#7f7f7f".ToBrush();

		private void Update()
		{
			// Only the last cell's HandId is checked. A rebuild happens only if that hand does not
			// yet sit in a cell. A null result means there is no data, and the method returns.
			int? lastHandId = data.GameTypeStatData?.GetStatData(diagramOptions.FilterId)?.PreflopDiagramData?.PreflopCellDatas?.LastOrDefault().HandId;
			if (lastHandId == null)
				return;
			// A HandId of 0 never triggers a rebuild. Otherwise Cells is cleared before Update2,
			// because Update2 only appends.
			if (lastHandId != 0 &&
			    !Cells.Any(x => x.CallHands.Contains(lastHandId.Value) || x.RaiseHands.Contains(lastHandId.Value)))
			{
				RequiresUpdate = true;
				Cells.Clear();
				Update2();
			}
		}

		/// <summary>
		/// Appends cells in one of four layouts, chosen in this order: separate call and raise
		/// ranges, merged ranges when the filter's last action is unknown, raise only, then call
		/// only. It returns early and adds nothing when there is no data proxy or no filter.
		/// </summary>
		private void Update2()
		{
			// The exclusion flag comes from the range-research setting or the HUD-popup setting,
			// depending on the report type, and is always off for hero statistics.
			PreflopDiagramDataProxy diagramData = data.GameTypeStatData?.GetStatData(diagramOptions.FilterId)?.GetPreflopDiagramData()
					?.GetDataProxy(isHero, heroPlayerId, !context.IsRangeResearchReport,
						definedRange?.Range,
						(context.IsRangeResearchReport
							? ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInRangeResearch
							: ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInHudPopups) &&
						!context.IsHerosStatistics, !context.IsRangeResearchReport
					);
			if (diagramData == null)
				return;

			Filter filter = diagramOptions.FilterId.GetEntity<Filter>();
			// A filter id that resolves to nothing falls back to the report's custom filter, but
			// only in a custom-filter range-research report.
			filter ??= context.IsRangeResearchReport && context.RangeReseachReport.IsCustomFilterReport
				? context.RangeReseachReport.CustomFilter
				: null;
			if (filter == null)
				return;

			bool displaySeparateRanges = GetDisplaySeparateRanges(context, diagramOptions, filter);
			if (last_action_raise == null)
				last_action_raise = filter.IsLastPlayersActionRaise();
			if (displaySeparateRanges)
			{
				// Each weight sum is the mean fill ratio over its own cells, so call cells and
				// raise cells are scaled independently.
				double callWeightSum = SumInPercent(diagramData.CallHands);
				double raiseWeightSum = SumInPercent(diagramData.RaiseHands);

				// Union already drops duplicates, so each hand number that has calls, raises or
				// both yields exactly one cell.
				foreach (byte preflopHandNumber in diagramData.CallHands.Select(x => x.Key)
						         .Union(diagramData.RaiseHands.Select(x => x.Key)).Distinct())
				{
					List<int> calls = diagramData.GetHands(false, preflopHandNumber);
					List<int> raises = diagramData.GetHands(true, preflopHandNumber);
					// Raises are passed before calls, and both lists are kept, so the cell holds
					// the two ranges side by side.
					Cells.Add(new PreflopDiagramCellRenderData(preflopHandNumber, raises, calls, callWeightSum,
						raiseWeightSum, last_action_raise, data.Player, true, diagramSize));

					if (!context.IsRestrictionsApplied)
						continue;

					// Under restrictions only the hands that match the filter's last action are
					// grouped; with no known action both lists are merged.
					List<int> handList = !last_action_raise.HasValue
						? raises.Union(calls).ToList()
						: last_action_raise.Value
							? raises
							: calls;

					if (handList.Count > 0)
					{
						GetPreflopRangeGroupData(preflopHandNumber).AddPreflopHand(preflopHandNumber, handList);
					}
				}

				return;
			}

			if (last_action_raise == null)
			{
				// For example, a call mean of 0.5 over 2 cells and a raise mean of 0.2 over 3
				// cells give (0.5*2 + 0.2*3) / 5 = 0.32, an average weighted by cell counts.
				double callWeightSum = SumInPercent(diagramData.CallHands);
				double raiseWeightSum = SumInPercent(diagramData.RaiseHands);
				// When display 2>1 case we do average of raise and call
				double weightSumAvg = (callWeightSum * diagramData.CallHands.Count + raiseWeightSum * diagramData.RaiseHands.Count) /
				                      (diagramData.CallHands.Count + diagramData.RaiseHands.Count);
				foreach (byte preflopHandNumber in diagramData.CallHands.Select(x => x.Key)
						         .Union(diagramData.RaiseHands.Select(x => x.Key)).Distinct())
				{
					// Raise and call ids are merged into the raise slot with an empty call list,
					// so the cell carries one combined range against the averaged weight.
					List<int> handList = diagramData.GetHands(true, preflopHandNumber)
						.Union(diagramData.GetHands(false, preflopHandNumber)).ToList();
					Cells.Add(new PreflopDiagramCellRenderData(preflopHandNumber, handList, new List<int>(), 0, weightSumAvg, last_action_raise, data.Player, true, diagramSize));

					if (!context.IsRestrictionsApplied || handList.Count <= 0)
						continue;
					GetPreflopRangeGroupData(preflopHandNumber).AddPreflopHand(preflopHandNumber, handList);
				}

				return;
			}

			// Raise only: the call weight is 0 and the call list is empty.
			if (last_action_raise.Value)
			{
				double weightSum = SumInPercent(diagramData.RaiseHands);
				foreach (KeyValuePair<byte,List<int>> pair in diagramData.RaiseHands)
				{
					Cells.Add(new PreflopDiagramCellRenderData(pair.Key, pair.Value, new List<int>(), 0, weightSum, last_action_raise, data.Player, false, diagramSize));

					if (!context.IsRestrictionsApplied || pair.Value.Count <= 0)
						continue;
					GetPreflopRangeGroupData(pair.Key).AddPreflopHand(pair.Key, pair.Value);
				}

				return;
			}

			// Call only: the mirror of the raise branch, with the hands in the call slot and a
			// raise weight of 0.
			double callsWeightSum = SumInPercent(diagramData.CallHands);
			foreach (KeyValuePair<byte,List<int>> pair in diagramData.CallHands)
			{
				Cells.Add(new PreflopDiagramCellRenderData(pair.Key, new List<int>(), pair.Value, callsWeightSum, 0,
					false, data.Player, false, diagramSize));

				if (!context.IsRestrictionsApplied || pair.Value.Count <= 0)
					continue;
				GetPreflopRangeGroupData(pair.Key).AddPreflopHand(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Averages, over the given cells, each cell's hand id count divided by
		/// PreflopDiagramHelper.GetCellWeight for that cell. For example, 3 hands at weight 6 and 2
		/// hands at weight 4 give (0.5 + 0.5) / 2 = 0.5.
		/// </summary>
		private double SumInPercent(Dictionary<byte, List<int>> hands)
		{
			return hands.Sum(x => (double)x.Value.Count / PreflopDiagramHelper.GetCellWeight(x.Key)) / hands.Count;
		}

		/// <summary>
		/// Each display place (HUD, main or assigned popup, stat info) can switch the alternative
		/// range off. The checks run in order and the first match returns false. Stat-info views
		/// also return false when the separate-range option is on. Otherwise the filter's
		/// BuildSecondDiagram decides, and a null filter gives true.
		/// </summary>
		private bool GetDisplaySeparateRanges(StatisticsViewContext context, PreflopDiagramOptions diagramDescription, Filter filter)
		{
			if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInHUD && context.IsHud)
				return false;

			if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInPopups && (context.IsMainPopup || context.IsAssignedPopup))
				return false;

			if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo &&
			    (context.IsStatsPopup || context.IsRangeResearchSingleStatReport))
				return false;

			if (ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo &&
			    (context.IsStatsPopup || context.IsRangeResearchSingleStatReport))
				return false;

			return filter == null || filter.BuildSecondDiagram;
		}

		/// <summary>
		/// Ignores the given view and builds a new one, so each update replaces the whole diagram.
		/// </summary>
		public override FrameworkElement UpdateRootView(FrameworkElement rootView)
		{
			return GetRootView();
		}

		/// <summary>
		/// Restricted mode returns the group list instead. Otherwise it builds a square grid of
		/// edge diagramSize.Edge and passes a thirteenth of that edge to the renderer. It then
		/// layers the drawn cells under a foreground rectangle that ignores hit tests, so hovering
		/// still reaches the cells.
		/// </summary>
		public override FrameworkElement GetRootView()
		{
			if (context.IsRestrictionsApplied)
				return GetRestrictedView();

			SimpleGrid grid = new SimpleGrid
			{
				Width = diagramSize.Edge,
				Height = diagramSize.Edge
			};

			grid.Background = PreflopDiagramBrushProvider.GetBackgroundBrush(diagramOptions.SizeId);

			PreflopDiagramDataRendered preflopDiagram = new PreflopDiagramDataRendered(Cells, diagramSize.Edge / 13.0, PreflopDiagramBrushCache, diagramSize);
			// The cells are drawn rather than built as separate controls, so hover goes through
			// DrawnElementMouseEvents, which reports which drawn element is under the mouse.
			DrawnElementMouseEvents.SetEnabled(preflopDiagram, true);
			DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(preflopDiagram, OnMouseOverPreflopDiagramCell);
			preflopDiagram.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;

			grid.Children.Add(preflopDiagram);
			grid.ContextMenu = CreateContextMenu(preflopDiagram);

			Rectangle botRight = new Rectangle
			{
				Fill = PreflopDiagramBrushProvider.GetForegroundBrush(diagramSize.Id),
				IsHitTestVisible = false
			};
			// With card markers, the overlay is shifted up and left by 10 units.
			if (diagramSize.ShowCardMarkers)
				botRight.Margin = new Thickness(-10, -10, 0, 0);
			grid.Children.Add(botRight);

			// A nonzero corner radius wraps the grid in a clipping border inside an outer grid;
			// AddChild, GetChildrenViews and RemoveChild depend on this nesting.
			if (!diagramSize.CornerRadius.IsAlmostZero())
			{
				ClippingBorder border = new ClippingBorder
				{
					CornerRadius = new CornerRadius(diagramSize.CornerRadius),
					Child = grid,
				};

				return new SimpleGrid
				{
					Children = { border }
				};
			}
			RootView = grid;
			return grid;
		}

		/// <summary>
		/// Lists the range groups in the configured order under a total hand count. Each group name
		/// is a hoverable run tagged with its group data. The total run has no tag, which
		/// OnMouseHoverCellRestricted reads as all hands.
		/// </summary>
		public FrameworkElement GetRestrictedView()
		{
			TextBlock textBlockInfo = CreateRestrictedTextBlock();
			List<PreflopRangeGroupData> data = PreflopRangeGroupDatas.Values.ToList().SortBy(x => Config.ConfigPreflopDiagram.PreflopRangeGroups.IndexOf(x.Group));
			if (data.Count > 0)
			{
				Run totalRun;
				textBlockInfo.Inlines.Add(new Run("Total ")
				{
					Foreground = totalBrush
				});
				textBlockInfo.Inlines.Add(totalRun = new Run($"{data.Sum(x => x.HandsCount)}"));
				textBlockInfo.Inlines.Add(new Run(" hands are known:")
				{
					Foreground = totalBrush
				});
				MouseHovering.SetEnable(totalRun, true);
				MouseHovering.AddMouseHoverHandler(totalRun, OnMouseHoverCellRestricted);
				MouseHovering.SetDelayMs(totalRun, ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
				// Hovering makes the run bold; leaving resets it and passes the leave on so popups
				// can close.
				totalRun.MouseLeave += (s, e) =>
				{
					totalRun.FontWeight = FontWeights.Normal;
					PopupTreeHelper.OnMousLeaveRootElement(s, e);
				};

				textBlockInfo.Inlines.Add(new LineBreak());
				for (int i = 0; i < data.Count; i++)
				{
					Run run;
					PreflopRangeGroupData preflopRangeGroupData = data[i];
					run = new Run(preflopRangeGroupData.Group.Name)
					{
						Tag = preflopRangeGroupData
					};
					MouseHovering.SetEnable(run, true);
					MouseHovering.AddMouseHoverHandler(run, OnMouseHoverCellRestricted);
					MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
					run.MouseLeave += (s, e) =>
					{
						run.FontWeight = FontWeights.Normal;
						PopupTreeHelper.OnMousLeaveRootElement(s, e);
					};
					textBlockInfo.Inlines.Add(run);
					// Line breaks go only between group names, not after the last one.
					if (i != data.Count - 1)
						textBlockInfo.Inlines.Add(new LineBreak());
				}

				// Resets every run to normal weight when the mouse leaves the whole text block.
				textBlockInfo.MouseLeave += (s, e) =>
				{
					textBlockInfo.Inlines.OfType<Run>()
						.ForEach(x => x.FontWeight = FontWeights.Normal);
				};
			}

			return textBlockInfo.PackedIntoWrapPanel();
		}

		/// <summary>
		/// In the plain layout, children go straight into the outer grid; with rounded corners,
		/// they go into the inner grid inside the border.
		/// </summary>
		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			if (diagramSize.CornerRadius.IsAlmostZero())
				rootView.Cast<SimpleGrid>().Children.Add(child);
			else
				rootView.Cast<SimpleGrid>().Children[0].Cast<Border>().Child.Cast<SimpleGrid>().Children.Add(child);
		}

		/// <summary>
		/// Yields one view: the first child of the diagram grid, which GetRootView fills with the
		/// drawn diagram.
		/// </summary>
		public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
		{
			if (diagramSize.CornerRadius.IsAlmostZero())
				yield return rootView.Cast<SimpleGrid>().Children[0].Cast<FrameworkElement>();
			else
				yield return rootView.Cast<SimpleGrid>().Children[0].Cast<Border>().Child.Cast<SimpleGrid>().Children[0].Cast<FrameworkElement>();
		}

		public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
		{
			if (diagramSize.CornerRadius.IsAlmostZero())
				rootView.Cast<SimpleGrid>().Children.Remove(child);
			else
				rootView.Cast<SimpleGrid>().Children[0].Cast<Border>().Child.Cast<SimpleGrid>().Children.Remove(child);
		}

		/// <summary>
		/// Does nothing on the HUD when popups are disabled there. Otherwise it closes the open
		/// child popups and opens a hand list for the hovered cell. It records the parent element,
		/// the drawn cell and the parent window so that the leave handler can tell whether the
		/// mouse is still on the same cell.
		/// </summary>
		private void OnMouseOverPreflopDiagramCell(object sender,DrawnElementEventArgs e)
		{
			UIElement root = (UIElement)sender;
			if (context.IsHud && ConfigHudGeneral.I.DisablePopups)
				return;

			PreflopDiagramCellDrawnElement cellDrawnData = (PreflopDiagramCellDrawnElement)e.DrawnElement;
			PopupTreeHelper.CloseAllChildPopupsOfParentWindow(root);
			// The player is the hero in hero-statistics mode and this player otherwise. The cell's
			// raise flag maps to Raise or Call, and a merged cell with no flag passes null.
			PopupWindow popup = CreatePopupWindow(PopupWindow.CreateHandsListPopup(
				HandListView.Create(HandIdViewProps.FromHandIds(cellDrawnData.HandsIds, x =>
					x.Player(context.IsHerosStatisticsMode ? context.HeroPlayer.Nickname : data.Nickname)
						.NoteGroups(context.NoteGroups)
						.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
						.DetectPlayerIfHeHitedFilterOpps(context.IsRangeResearchReport)
						.DetectedByFilterPlayerHitedAction(
							cellDrawnData.IsRaiseCell == null
								? null
								: cellDrawnData.IsRaiseCell.Value ? ActionTypes.Raise : ActionTypes.Call)
						.DetectedByFilterPlayerPocketHandCellNmb(cellDrawnData.CellNmb)
						.Filter(diagramOptions.FilterId)
						.CustomFilter(context.RangeResearchReportCustomFilter))
				).RestrictHeight()));
			PopupTreeHelper.SetGuid(root, popup);
			PopupTreeHelper.SetParentElement(popup, root);
			PopupTreeHelper.SetChildPopupWindow(root, popup);
			PopupTreeHelper.SetParentDrawnElement(popup, e.DrawnElement);

			Window parentPopupWindow = root.FindParentWindow();
			if (parentPopupWindow != null)
				PopupTreeHelper.SetChildPopupWindow(parentPopupWindow, popup);

			popup.Show();
			// The leave handler gets null event args; it only uses the sender.
			MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e1) => OnPopupWidnowMouseLeave(s, null));
		}

		/// <summary>
		/// Shows hands for the hovered group or, from the untagged total run, for the whole
		/// diagram, picking raise lists, call lists or both by last_action_raise. The group's
		/// intersection range, if it has one, heads the popup as text.
		/// </summary>
		public void OnMouseHoverCellRestricted(object sender, RoutedEventArgs e)
		{
			Run run = (Run)sender;
			run.FontWeight = FontWeights.Bold;
			PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);
			PreflopRangeGroupData data = (PreflopRangeGroupData)run.Tag;
			IEnumerable<int> handIds;
			if (data != null)
				handIds = data.HandIds;
			else if (last_action_raise == null)
				handIds = Cells.Select(x => x.RaiseHands).NotNull().Union(Cells.Select(x => x.CallHands).NotNull()).SelectMany(x => x);
			else if (last_action_raise.Value)
				handIds = Cells.SelectMany(x => x.RaiseHands);
			else
				handIds = Cells.SelectMany(x => x.CallHands);

			// At most the first 30 ids are listed.
			handIds = handIds.Take(30);
			PopupWindow popup = CreatePopupWindow(new PopupWindow(5, 5)
			{
				Content = new Grid().AddRow(GridUnitType.Auto, 1).AddRow(GridUnitType.Star, 1).Add(CreateRestrictedTextBlock(data?.IntersectionRange?.ToRangeString()), 0, 0).Add(
					HandListView.Create(HandIdViewProps.FromHandIds(handIds, x => x
						.Player(this.data.Player.Nickname)
						.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
						.DetectPlayerIfHeHitedFilterOpps(context.IsRangeResearchReport)
						.Filter(diagramOptions.FilterId)
						.CustomFilter(context.RangeResearchReportCustomFilter))
					).RestrictHeight(), 0, 1).WithMargin(0, 8, 0, 0),
				EnableRootScrollViewer = false
			});
			popup.Title = (run.Tag as PreflopRangeGroupData)?.Group.Name ?? "all hands";

			PopupTreeHelper.SetGuid(run, popup);
			PopupTreeHelper.SetParentElement(popup, run);
			PopupTreeHelper.SetChildPopupWindow(run, popup);

			Window parentPopupWindow = run.FindParentWindow();
			if (parentPopupWindow != null)
				PopupTreeHelper.SetChildPopupWindow(parentPopupWindow, popup);

			popup.Show();
			MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e1) => OnPopupWindowMouseLeaveRestricted(s, null));
		}

		/// <summary>
		/// When a diagram popup loses the mouse, what is now under the mouse decides what closes.
		/// Nothing under it closes the whole tree. The opening element keeps the popup if the same
		/// drawn cell is still hit; otherwise only that element's child popups close. Another
		/// window closes that window's children, and anything else closes the tree. Errors are
		/// logged, not rethrown.
		/// </summary>
		public static void OnPopupWidnowMouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				PopupWindow popup = (PopupWindow)sender;
				Guid guid = PopupTreeHelper.GetGuid(popup);

				UIElement? uiElement = HitTestHelper.GetElementUnderMouse();
				// if mouse is not over any element... close this popup tree
				if (uiElement == null)
				{
					PopupTreeHelper.ClosePopupsTree(guid);
					return;
				}

				// if mouse is currently over the element that caused this popup to appear
				if (Equals(uiElement, PopupTreeHelper.GetParentElement(popup)))
				{
					// if mouse is over the drawn element that opened this popup, keep it open
					if (uiElement as IDrawnElementsHitTester is { } drawnElementsHitTester
					    &&  drawnElementsHitTester.GetHitedDrawnElement(Mouse.GetPosition(uiElement))
					    is { } hitTestDrawnElement
					    && hitTestDrawnElement == PopupTreeHelper.GetParentDrawnElement(popup))
						return;

					// otherwise close all child popups, but don't close this popup
					PopupTreeHelper.CloseAllChildPopupsOfParentWindow(uiElement);
				}
				else
				{
					Window parentWindow = uiElement.FindParentWindow();
					// if mouse is over a window (child popup) that belongs to this popup tree... close the child popups
					if (parentWindow is not null)
						PopupTreeHelper.CloseAllChildPopups(parentWindow);
					else
						// if the mouse is not over a valid element or child popup... close this pop tree
						PopupTreeHelper.ClosePopupsTree(guid);
				}
			}
			catch (Exception ex)
			{
				Session mainSession = LogSessions.Main;
				mainSession.LogException("in OnPopupWidnowMouseLeave", ex);
			}
		}

		/// <summary>
		/// Makes the same decisions as OnPopupWidnowMouseLeave, but uses Mouse.DirectlyOver, skips
		/// the drawn-cell check and does not catch errors.
		/// </summary>
		public static void OnPopupWindowMouseLeaveRestricted(object sender, MouseEventArgs e)
		{
			PopupWindow popup = (PopupWindow)sender;
			Guid guid = PopupTreeHelper.GetGuid(popup);

			DependencyObject directlyOverElement = (DependencyObject)Mouse.DirectlyOver;
			// if mouse is not over any element... close this popup tree
			if (directlyOverElement == null)
			{
				PopupTreeHelper.ClosePopupsTree(guid);
				return;
			}

			// if mouse is over the parent element, don't do anything
			if (Equals(directlyOverElement, PopupTreeHelper.GetParentElement(popup)))
				return;

			// if mouse is not over the parent element, but is over a child window
			Window directlyOverWindow = directlyOverElement.FindParentWindow();
			if (directlyOverWindow != null)
				// close all child popups
				PopupTreeHelper.CloseAllChildPopups(directlyOverWindow);
			else
				// if the mouse is not over any valid element... close this popup tree
				PopupTreeHelper.ClosePopupsTree(guid);
		}
		
		/// <summary>
		/// Applies the shared popup behaviour: fit to the working area, drag with the left mouse,
		/// pin on right click or when moved, and close on left click.
		/// </summary>
		private PopupWindow CreatePopupWindow(PopupWindow window)
		{
			window
				.ReduceHeightToFitWorkingArea()
				.ToMoveWindowByLeftMouse(true)
				.ToPinOnRightClick()
				.ToPinOnMoved(true)
				.ToCloseOnLeftClick(true, null);
			return window;
		}

		private TextBlock CreateRestrictedTextBlock(string info = null)
		{
			return new TextBlock
			{
				FontSize = 14,
				Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
				TextWrapping = TextWrapping.Wrap,
				VerticalAlignment = VerticalAlignment.Center,
				Text = info
			};
		}

		/// <summary>
		/// Returns the group's accumulator, creating and storing it on first use, so all hands of
		/// one group gather in one entry.
		/// </summary>
		private PreflopRangeGroupData GetPreflopRangeGroupData(byte preflopHandNumber)
		{
			PreflopRangeGroup preflopRangeGroup = GetPreflopRangeGroup(preflopHandNumber);
			if (!PreflopRangeGroupDatas.TryGetValue(preflopRangeGroup, out PreflopRangeGroupData preflopRangeGroupData))
				PreflopRangeGroupDatas.Add(preflopRangeGroup, preflopRangeGroupData = new PreflopRangeGroupData(preflopRangeGroup));
			return preflopRangeGroupData;
		}

		/// <summary>
		/// The first configured group that hits the hand wins, so group order settles overlaps; a
		/// hand that no group covers throws.
		/// </summary>
		private PreflopRangeGroup GetPreflopRangeGroup(byte preflopHandNumber)
		{
			PreflopRangeGroup preflopRangeGroup = Config.ConfigPreflopDiagram.PreflopRangeGroups.FirstOrDefault(x => x.HitsHand(preflopHandNumber));
			if (preflopRangeGroup == null)
				throw new InvalidOperationException(
					$"Can't find preflop group for preflopHandNumber={preflopHandNumber}");
			return preflopRangeGroup;
		}

		/// <summary>
		/// All four items are enabled only while at least one rendered cell has data to export.
		/// </summary>
		private ContextMenu CreateContextMenu(PreflopDiagramDataRendered diagramRendered)
		{
			return new ContextMenu
			{
				Items =
				{
					new MenuItem
					{
						Header = MainWindow.CopyOneColorOneWeight,
						Command = new RelayCommand(() =>
						{
							CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop);
						}, () => diagramRendered.Cells.Any(x => x.HasDataToExport))
					},
					new MenuItem
					{
						Header = MainWindow.CopyOneColorOneWeightCrev,
						Command = new RelayCommand(() =>
						{
							CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.CardrunnersEV);
						}, () => diagramRendered.Cells.Any(x=> x.HasDataToExport))
					},
					new MenuItem
					{
						Header = MainWindow.CopyOneCellOneWeight,
						Command = new RelayCommand(() =>
						{
							CopyOneCellOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop);
						}, () => diagramRendered.Cells.Any(x => x.HasDataToExport))
					},
					new MenuItem
					{
						Header = MainWindow.CopyJustNumbers,
						Command = new RelayCommand(CopyNumbersExecute, () => diagramRendered.Cells.Any(x=> x.HasDataToExport))
					},
				}
			};
		}

		public void CopyNumbersExecute()
		{
			ClipboardHelper.Copy(PreflopDiagramExportHelper.ExportNumbers(Cells).ToString());
		}

		/// <summary>
		/// Export errors are logged and shown in a dialog; a null result copies nothing.
		/// </summary>
		public void CopyOneCellOneWeightExecute(ExportPreflopRangeFormats format)
		{
			try
			{
				StringBuilder? cellsData = PreflopDiagramExportHelper.ExportOneCellOneWeight(Cells, format);
				if (cellsData != null)
					ClipboardHelper.Copy(cellsData.ToString());
			}
			catch (Exception e)
			{
				LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneCellOneWeightExecute", e);
				Workflow.Get<IMessageDialogService>().ShowOkDialog($"Error: {e.Message}");
			}
		}

		public void CopyOneColorOneWeightExecute(ExportPreflopRangeFormats format)
		{
			try
			{
				// last_action_raise != false is true for both raise and unknown, so only call-only
				// diagrams export with false.
				StringBuilder? cellsData = PreflopDiagramExportHelper.ExportOneColorOneWeight(Cells, last_action_raise != false, format);
				if (cellsData != null)
					ClipboardHelper.Copy(cellsData.ToString());
			}
			catch (Exception e)
			{
				LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneColorOneWeightExecute", e);
				Workflow.Get<IMessageDialogService>().ShowOkDialog($"Error: {e.Message}");
			}
		}
	}
}
