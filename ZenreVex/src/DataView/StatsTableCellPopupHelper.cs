/*
 * Creates popup windows for stats table cells. A filter stat popup uses a preflop or postflop
 * view, chosen by the filter's kind. An assigned popup is found by popup profile id or by stat
 * page id. Each window is set up through chained behavior extensions for moving, pinning and
 * closing, and a click without moving opens the main popup for the data's player.
 * AssignPopupOnClick hooks a left click to build and show the assigned popup; a null result from
 * the builders means nothing is shown.
 */
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class StatsTableCellPopupHelper
    {
        #region Methods - Public

        public static Window GetFilterStatPopupWindow(StatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            // The flags are set on the object returned by Clone, not on the context passed in.
            // They mark this as a stats popup rather than a main or assigned one.
            context = context.Clone();
            context.IsMainPopup = false;
            context.IsAssignedPopup = false;
            context.IsStatsPopup = true;

            // Without stat data, or when the cell's entity id resolves to no filter, no window is
            // built and null is returned.
            if (data.StatData == null)
            {
                return null;
            }

            var filter = statCellContent.EntityId.GetFilter();
            if (filter == null)
            {
                return null;
            }

            if (filter.IsPreflopFilter())
            {
                // The view gets an 8-pixel margin and is packed into a dark scroll viewer; the -8
                // margin on that viewer cancels the inner margin at the outer edge.
                return new PopupWithDescriptionWindow(
                        new PreflopStatPopupView(statCellContent.EntityId, data, context)
                            .WithMargin(8, 8, 8, 8)
                            .PackedIntoDarkScrollViewer()
                            .WithMargin(-8, -8, -8, -8),
                        filter.GetDescriptionView(false))
                        .ReduceHeightToFitWorkingArea()
                        .ToMoveWindowByLeftMouse()
                        .ToPinOnMoved()
                        .ToPinOnRightClick()
                        .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
                        .ToCloseOnLeftClick();
            }
            else
            {
                // The setup matches the preflop branch and differs only in the postflop view type.
                return new PopupWithDescriptionWindow(
                        new PostflopStatPopupView(statCellContent.EntityId, data, context)
                            .WithMargin(8, 8, 8, 8)
                            .PackedIntoDarkScrollViewer()
                            .WithMargin(-8, -8, -8, -8),
                        filter?.GetDescriptionView(false))
                        .ReduceHeightToFitWorkingArea()
                        .ToMoveWindowByLeftMouse()
                        .ToPinOnMoved()
                        .ToPinOnRightClick()
                        .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
                        .ToCloseOnLeftClick();
            }
        }

        public static Window GetAssignedPopupWindow(int popupOnHoverId, StatisticsViewData data, StatisticsViewContext context)
        {
            PopupViewLogical view = null;

            // The id is first taken as a popup profile id. If that profile has no popup, the id is
            // searched among the stat pages of every stored profile, and the first matching page
            // is wrapped in a new Popup.
            var popupOnHover = popupOnHoverId.GetEntity<PopupProfile>();
            if (popupOnHover?.Popup != null)
            {
                view = new PopupViewLogical(popupOnHover.Popup, data, context);
            }
            else
            {
                var statPage = Workflow.Get<Repository<PopupProfile>>()
                    .ListObjects
                    .SelectMany(x => x.Popup?.StatPages ?? Enumerable.Empty<StatPage>())
                    .FirstOrDefault(x => x.Id == popupOnHoverId);

                if (statPage != null)
                {
                    view = new PopupViewLogical(new Popup(statPage), data, context);
                }
            }

            // Neither lookup matched, so there is nothing to show.
            if (view == null)
            {
                return null;
            }

            var popupWindow = new PopupWindow(0, 0)
                .ToMoveWindowByLeftMouse()
                .ToPinOnMouseClick();

            // The border and its root element are linked both ways before the element becomes
            // window content and the manual popup is initialized.
            var border = new BorderLogical(view);
            var viewElement = border.GetRootView();
            viewElement.SetLogicalView(border);
            border.RootView= viewElement;

            popupWindow.Content = viewElement;

            ManualPopupHelper.InitializePopup(viewElement, border, view);
            // Note saving is turned on for this window and bound to data.Player.
            SaveNotesInWindowHelper.SetEnabled(popupWindow, true);
            SaveNotesInWindowHelper.SetInstance(popupWindow, new SaveNotesInWindowHelper(popupWindow));
            SaveNotesInWindowHelper.SetPlayer(popupWindow, data.Player);

            return popupWindow
                .ToOpenMainPopupOnClickWithoutMove(data.Player, data.GameTypeOption, context, data.CurrentHand)
                .ToCloseOnRightClick()
                .ToCloseOnLeftClick();
        }

        public static void AssignPopupOnClick(FrameworkElement el, int assignedPopupId,
            StatisticsViewData data, StatisticsViewContext context)
        {
            el.MouseLeftButtonDown += (s, e) =>
            {
                // In a HUD with popups disabled in the HUD settings, the click is left unhandled
                // and no window opens.
                if (context.IsHud && ZenreVex.Config.ConfigHudGeneral.I.DisablePopups)
                {
                    return;
                }

                var window = StatsTableCellPopupHelper.GetAssignedPopupWindow(assignedPopupId, data, context);
                if (window == null)
                {
                    return;
                }

                // More behaviors are chained onto the returned window: clicking pins only this
                // window, not later popups, and right-mouse dragging also moves it.
                window
                    .ToPinOnMouseClick(pinFuturePopups: false)
                    .ToPinOnMoved(false)
                    .ToMoveByRightMouse()
                    .ToMoveWindowByLeftMouse()
                    .ToCloseOnRightClick()
                    .ToCloseOnLeftClick();

                window.Show();
                // Marking the event handled stops the click from bubbling up to parent elements.
                e.Handled = true;
            };

        }

        #endregion
    }
}
