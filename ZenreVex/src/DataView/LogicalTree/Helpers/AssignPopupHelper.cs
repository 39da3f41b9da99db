/*
 * Wires a cell to its assigned popup. Nothing is wired unless the content has a popup assigned
 * with a non-zero id. The popup gets its own copy of the context, marked as not HUD and as an
 * assigned popup. ConfigStatsPopupGeneral chooses whether a click or a hover opens it.
 */
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    /// <summary>
    /// Gives a cell the popup assigned to its content: opened on hover, or on a click when the
    /// settings say so. Assigned popups are never HUD-styled.
    /// </summary>
    public class AssignPopupHelper : IAssignPopupHelper
    {
        private readonly IPopupAssignable _popupAssignable;
        private readonly StatisticsViewData _data;
        private readonly StatisticsViewContext _context;

        public AssignPopupHelper(IPopupAssignable popupAssignable, StatisticsViewData data, StatisticsViewContext context)
        {
            _popupAssignable = popupAssignable;
            _data = data;
            _context = context;
        }

        public void AssignPopup(FrameworkElement element)
        {
            if (!_popupAssignable.IsPopupAssigned || _popupAssignable.AssignedPopupId == 0)
                return;

            // Clone leaves the cell's own _context unchanged, so the cell keeps its HUD flag while
            // the popup's copy does not.
            StatisticsViewContext popupContext = _context.Clone(c => { c.IsHud = false; c.IsAssignedPopup = true; });
            if (ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
            {
                StatsTableCellPopupHelper.AssignPopupOnClick(element, _popupAssignable.AssignedPopupId, _data, popupContext);
            }
            else
            {
                // The factory runs when the hover fires, so DisablePopups is read at that moment.
                // It yields null only for a cell in a HUD. The hover delay also follows the cell's
                // IsHud, not the popup's.
                new PopupTreeController(element, () => _context.IsHud && ConfigHudGeneral.I.DisablePopups
                        ? null
                        : StatsTableCellPopupHelper.GetAssignedPopupWindow(_popupAssignable.AssignedPopupId, _data, popupContext),
                    ConfigStatsPopupGeneral.HoverDelay(_context.IsHud));
            }
        }
    }
}
