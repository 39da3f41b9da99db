/*
 * Builds the postflop diagram for one statistics cell. It turns filtered hand statistics into
 * per-group render data and then into either a drawn bar or a line of text. CollectRenderData asks
 * the statistics for a data proxy narrowed by the vs-hero, bet sizing and board group settings,
 * and adds one render entry per filter group that has hits. GetRootView draws from those entries.
 * When restrictions apply it returns a text line of group abbreviations with hand-list popups.
 * Otherwise it returns a clipped drawn diagram whose cells open a large-view popup on hover. Each
 * hover asks for the data proxy again and links the new popup into PopupTreeHelper so that later
 * hovers can close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using MaterialGglDesign;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Static, so every diagram instance hands this same cache to the
        /// PostflopDiagramViewRendered it creates.
        /// </summary>
        public static BrushCache PostflopDigramBrushCache = new BrushCache();
        
        private readonly PostflopDiagramCellContent m_PostflopDiagramCell;
        private readonly StatisticsViewData m_ViewData;
        private readonly StatisticsViewContext content;
        private readonly bool m_VsHero;
        /// <summary>
        /// Zero means bet sizing is not filtered. The predicate in GetPostflopDiagramDataProxy lets
        /// every hand through for this setting when it is zero.
        /// </summary>
        private readonly int m_BetSizingId;
        /// <summary>
        /// Zero means board group is not filtered, with the same sentinel rule as m_BetSizingId.
        /// </summary>
        private readonly int m_BoardGroup;

        public const double MinWidthPerCell = 25;
        public const double MinHeightPerCell = 15;
        public double MinWidth;
        public double MinHeight;
        /// <summary>
        /// Filled only by CollectRenderData. Each entry also receives a reference to this list
        /// while it is still being built.
        /// </summary>
        public List<PostflopDiagramCellRenderData> Cells;
        public bool ShowWeakHandsPercent;
        /// <summary>
        /// Written only when ShowWeakHandsPercent is true, so otherwise it keeps whatever value it
        /// had before.
        /// </summary>
        public int WeakHandsPercent;
        private readonly bool m_IgnorePersonal;
        private readonly Brush foreground;

        /// <summary>
        /// CollectRenderData only appends, so Cells must be cleared first or entries would be
        /// duplicated. RequiresUpdate then marks the view for a redraw.
        /// </summary>
        private void RefreshRenderData()
        {
            this.Cells.Clear();
            this.CollectRenderData();
            this.RequiresUpdate = true;
        }

        private void CollectRenderData()
        {
            PostflopDiagramDataProxy dataProxy = this.GetPostflopDiagramDataProxy(this.m_PostflopDiagramCell.FilterId);
            // A missing proxy or an empty total leaves Cells empty and the weak-hands fields
            // unchanged. It also keeps the percent division below from dividing by zero.
            if (dataProxy == null || dataProxy.TotalHands == 0)
                return;
            // Groups with no hits get no render entry, so Cells can hold fewer entries than the
            // proxy has groups.
            foreach (PostflopDiagramCellDataProxy cellDataProxy1 in dataProxy.ListCellDataProxies.Where(x => x.HitedHandsCount > 0))
            {
                PostflopDiagramCellDataProxy cellDataProxy = cellDataProxy1;
                // Passing this.Cells lets each new entry see the entries added before it.
                this.Cells.Add(new PostflopDiagramCellRenderData(this.m_PostflopDiagramCell, cellDataProxy, dataProxy, this.Cells));
            }
            // Personal options on the cell take priority over the global postflop diagram config.
            this.ShowWeakHandsPercent = this.m_PostflopDiagramCell.IsOptionsPersonal() ?
                this.m_PostflopDiagramCell.ShowWeakHandsPercent :
                ConfigPostflopDiagram.I.ShowWeakHandsPercent;
            // The value is the share of all hands that fall in weak groups. For example, 9 weak
            // hits out of 40 hands gives 22.5, and Math.Round's default to-even rounding turns
            // that into 22.
            if (this.ShowWeakHandsPercent)
                this.WeakHandsPercent = (int) Math.Round(
                    dataProxy.ListCellDataProxies.Where(x => x.FilterGroup.IsWeak).Sum(x => x.HitedHandsCount) * 100.0 /
                    dataProxy.TotalHands);
        }

        private PostflopDiagramDataProxy GetPostflopDiagramDataProxy(int filterId)
        {
            // An id that resolves to no Filter falls back to the range research custom filter. If
            // both are null, no proxy is returned.
            Filter filter = filterId.GetEntity<Filter>() ?? this.content.RangeResearchReportCustomFilter;
            if (filter == null)
                return (PostflopDiagramDataProxy) null;
            if (this.m_ViewData.StatData == null)
                return (PostflopDiagramDataProxy) null;
            // A hand is kept only when every active condition holds. With m_VsHero true,
            // m_BetSizingId 0 and m_BoardGroup 3, only vs-hero hands on board group 3 pass. The
            // third argument is true outside range research reports.
            return this.m_ViewData.StatData.GetPostlopDiagramDataProxy(filter, (Func<PostflopCellHandData, bool>) (x =>
            {
                if (this.m_VsHero && !x.VsHero)
                    return false;
                if (this.m_BetSizingId != 0 && x.BetSizingId != this.m_BetSizingId)
                    return false;
                return this.m_BoardGroup == 0 || x.BoardGroupId == this.m_BoardGroup;
            }), !this.content.IsRangeResearchReport, this.m_IgnorePersonal);
        }

        /// <summary>
        /// Ignores the existing view and always builds a fresh one through GetRootView.
        /// </summary>
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return this.GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            // In restricted mode only the text form is built, and none of the drawn-diagram setup
            // below runs.
            if (this.content.IsRestrictionsApplied)
                return (FrameworkElement) this.DrawRestrictedDigram();
            PostflopDiagramViewRendered diagram = this.SetProperties<PostflopDiagramViewRendered>(new PostflopDiagramViewRendered((FrameworkElementLogical) this, PostflopDigramBrushCache));
            diagram.MinWidth = this.MinWidth;
            diagram.MinHeight = this.MinHeight;
            // A horizontal diagram with no minimum height would otherwise have no height, so it is
            // fixed at 16.
            if (!this.m_PostflopDiagramCell.IsVertical && this.MinHeight.IsAlmostZero(1E-05))
                diagram.Height = 16.0;
            ClippingBorder cb = new ClippingBorder();
            cb.CornerRadius = new CornerRadius(3.0);
            cb.Child = (UIElement) diagram;
            // The border is still returned and wired up when collapsed. It is only hidden when
            // there are no entries or none has hands.
            if (this.Cells.Count == 0 || !this.Cells.Any(x => x.HandsCount > 0))
                cb.Visibility = Visibility.Collapsed;
            // This enables hit-testing of the drawn cells, so hovering a cell raises
            // OnDrawnElementHoverEvent with that cell's render data.
            DrawnElementMouseEvents.SetEnabled(diagram, true);
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(diagram, new DrawnElementMouseEvents.DrawnElementRoutedEventHandler(this.OnDrawnElementHoverEvent));
            diagram.MouseLeave += new MouseEventHandler(PopupTreeHelper.OnMousLeaveRootElement);
            return (FrameworkElement) cb;
        }
        
        private FrameworkElement DrawRestrictedDigram()
        {
            TextBlock textBlock = new TextBlock()
            {
                FontSize = 12.0,
                Foreground = (Brush) ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The index only decides whether a " / " separator goes before the abbreviation. The
            // group id comes from the cell itself.
            for (int iFilterGroup = 0; iFilterGroup < this.Cells.Count; ++iFilterGroup)
            {
                PostflopDiagramCellRenderData cell = this.Cells[iFilterGroup];
                if (iFilterGroup != 0)
                    textBlock.Inlines.Add((Inline) new Run(" / ") { Foreground = this.foreground });
                // The Tag carries the FilterGroupId that OnTextRunHoverEvent reads back to choose
                // which hands to list.
                Run run = new Run(cell.FilterGroup.Abbreviation) { Tag = (object) cell.FilterGroupId };
                MouseHovering.SetEnable(run, true);
                MouseHovering.AddMouseHoverHandler(run, new RoutedEventHandler(this.OnTextRunHoverEvent));
                MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(this.content.IsHud));
                // The handler captures this iteration's run, so leaving it un-bolds only that
                // abbreviation.
                run.MouseLeave += (MouseEventHandler) ((s, e) =>
                {
                    run.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(s, e);
                });
                textBlock.Inlines.Add((Inline) run);
            }
            // The total is shown only when positive. Its run is tagged 0, which the hover handler
            // reads as all hands.
            int iTotalHands = this.Cells.Sum(x => x.HandsCount);
            if (iTotalHands > 0)
            {
                Run textRun = new Run(string.Format(" ({0})", (object) iTotalHands));
                textRun.Tag = (object) 0;
                MouseHovering.SetEnable(textRun, true);
                MouseHovering.AddMouseHoverHandler(textRun, new RoutedEventHandler(this.OnTextRunHoverEvent));
                MouseHovering.SetDelayMs(textRun, ConfigStatsPopupGeneral.HoverDelay(this.content.IsHud));
                textRun.MouseLeave += (MouseEventHandler) ((s, e) =>
                {
                    textRun.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(s, e);
                });
                textBlock.Inlines.Add((Inline) textRun);
            }
            // Leaving the whole text block resets bold on every run at once.
            textBlock.MouseLeave += (MouseEventHandler) ((s, e) => textBlock.Inlines.OfType<Run>().ForEach(x => x.FontWeight = FontWeights.Normal));
            return (FrameworkElement) textBlock;
        }

        /// <summary>
        /// Bolds the hovered run and closes any child popups already open in its window. It then
        /// opens a height-restricted hand-id list for the tagged group, or for all hands when the
        /// tag is 0.
        /// </summary>
        private void OnTextRunHoverEvent(object sender, RoutedEventArgs args)
        {
            Run run = (Run) sender;
            run.FontWeight = FontWeights.Bold;
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);
            int iFilterGroup = (int) run.Tag;
            // The data proxy is fetched again here rather than taken from Cells, so the list
            // reflects the current statistics.
            PopupWindow popup = this.MakePopupRestricted(iFilterGroup == 0 ? PopupWindow.CreateHandsListPopup(HandListView.Create(this.GetAllHandIdsGrouped(this.GetPostflopDiagramDataProxy(this.m_PostflopDiagramCell.FilterId)).ToList()).RestrictHeight()) : PopupWindow.CreateHandsListPopup(HandListView.Create(this.GetHandGrouped(this.GetPostflopDiagramDataProxy(this.m_PostflopDiagramCell.FilterId), iFilterGroup).ToList()).RestrictHeight()));
            popup.Title = iFilterGroup == 0 ? "all hands" : iFilterGroup.GetEntity<FilterGroup>()?.Abbreviation;
            // These links let PopupTreeHelper find this popup from the run, the run from the
            // popup, and the popup from the parent window, which CloseAllChildPopupsOfParentWindow
            // depends on.
            PopupTreeHelper.SetGuid((DependencyObject) sender, (Window) popup);
            PopupTreeHelper.SetParentElement(popup, (DependencyObject) sender);
            PopupTreeHelper.SetChildPopupWindow((DependencyObject) sender, popup);
            Window window = ((DependencyObject) sender).FindParentWindow();
            if (window != null)
                PopupTreeHelper.SetChildPopupWindow(window, popup);
            popup.Show();
            // The delayed leave on the popup is handled by the restricted handler in
            // PreflopDiagramViewLogical.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e) => PreflopDiagramViewLogical.OnPopupWindowMouseLeaveRestricted(s, null));
        }

        private void OnDrawnElementHoverEvent(object sender, DrawnElementEventArgs args)
        {
            UIElement element = (UIElement) sender;
            // Outside the HUD the popup always opens. Inside it, the popup opens only when HUD
            // popups are not disabled in config.
            if (!this.content.IsHud || !ConfigHudGeneral.I.DisablePopups)
            {
                // The drawn element is the render data entry under the mouse. Only its
                // FilterGroupId is used, to choose the hands shown.
                PostflopDiagramCellRenderData renderData = args.DrawnElement.Cast<PostflopDiagramCellRenderData>();
                PostflopDiagramDataProxy dataProxy = this.GetPostflopDiagramDataProxy(this.m_PostflopDiagramCell.FilterId);
                PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);
                
                PopupWindow popup = this.MakePopupRestricted(new PopupWindow(5.0, 5.0)
                {
                    EnableRootScrollViewer = false,
                    Content = (object) new PostflopDiagramLargeView(dataProxy, new SingleFocusedPlayerProvider(this.m_ViewData.Player), this.content.NoteGroups, this.content, this.m_PostflopDiagramCell.FilterId, this.GetHandViewProps(dataProxy, renderData.FilterGroupId))
                });
                PopupTreeHelper.SetGuid((DependencyObject) element, (Window) popup);
                PopupTreeHelper.SetParentElement(popup, (DependencyObject) element);
                PopupTreeHelper.SetChildPopupWindow((DependencyObject) element, popup);
                // Unlike the text-run path, this also records the drawn element as the popup's
                // parent.
                PopupTreeHelper.SetParentDrawnElement(popup, args.DrawnElement);
                Window window = ((DependencyObject) element).FindParentWindow();
                if (window != null)
                    PopupTreeHelper.SetChildPopupWindow(window, popup);
                popup.Show();
                MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e) => PreflopDiagramViewLogical.OnPopupWidnowMouseLeave(s, null));
            }
        }

        private PopupWindow MakePopupRestricted(PopupWindow popup)
        {
            // The popup shrinks to fit the working area and can be dragged with the left mouse. It
            // pins on right click or once moved, and closes on left click.
            popup.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(true).ToPinOnRightClick().ToPinOnMoved(true).ToCloseOnLeftClick(true, null);
            return popup;
        }

        /// <summary>
        /// Builds full hand view props for one group. In hero statistics mode the nickname comes
        /// from each hand's configured hero; otherwise it is the viewed player's nickname.
        /// </summary>
        private IEnumerable<HandViewProps> GetHandViewProps(PostflopDiagramDataProxy dataProxy, int filterGroupId)
        {
            return dataProxy.GetHandsForGroup(filterGroupId).Select<HandGrouped, HandViewProps>(x =>
                HandViewProps.Create(x.Hand).Player(this.content.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : this.m_ViewData.Nickname).Group(x.Group).NoteGroups(this.content.NoteGroups).Build()
            );
        }

        /// <summary>
        /// Builds the id-only form for one group. In hero mode it passes a null player and supplies
        /// the filter id, custom filter and player detection flag instead.
        /// </summary>
        private IEnumerable<HandIdViewProps> GetHandGrouped(PostflopDiagramDataProxy dataProxy, int filterGroupId)
        {
            return dataProxy.GetHandsIdsForGroup(filterGroupId).Select<HandIdGrouped, HandIdViewProps>(x => HandIdViewProps.Create(x.HandId).Player(this.content.IsHerosStatisticsMode ? (string) null : this.m_ViewData.Nickname).DetectPlayerBasedOnFilter(this.content.IsRangeResearchReport).Filter(this.m_PostflopDiagramCell.FilterId).CustomFilter(this.content.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(this.content.NoteGroups).Build());
        }

        private IEnumerable<HandViewProps> GetAllHandsGrouped(PostflopDiagramDataProxy dataProxy)
        {
            return dataProxy.GetAllHandsGrouped().Select<HandGrouped, HandViewProps>(x => HandViewProps.Create(x.Hand).Player(this.content.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : this.m_ViewData.Nickname).Group(x.Group).NoteGroups(this.content.NoteGroups).Build());
        }

        private IEnumerable<HandIdViewProps> GetAllHandIdsGrouped(PostflopDiagramDataProxy dataProxy)
        {
            return dataProxy.GetAllHandsIdsGrouped().Select<HandIdGrouped, HandIdViewProps>(x => HandIdViewProps.Create(x.HandId).Player(this.content.IsHerosStatisticsMode ? (string) null : this.m_ViewData.Nickname).DetectPlayerBasedOnFilter(this.content.IsRangeResearchReport).Filter(this.m_PostflopDiagramCell.FilterId).CustomFilter(this.content.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(this.content.NoteGroups).Build());
        }

        /// <summary>
        /// Formats as PD[filter name][percents], separated by spaces, with the trailing space
        /// removed by CutLastChar. It shows "null" when the filter id does not resolve.
        /// </summary>
        public override string ToString()
        {
            Filter entity = this.m_PostflopDiagramCell.FilterId.GetEntity<Filter>();
            return string.Format("PD[{0}][{1}]", (object) (entity != null ? entity.Name : "null"), (object) this.Cells.AggregateToStr<PostflopDiagramCellRenderData>((Func<PostflopDiagramCellRenderData, string>) (x => x.Percents.ToString() + " ")).CutLastChar());
        }
    }
}
