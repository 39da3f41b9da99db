using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Logical element for badge cell content view.
    /// </summary>
    public partial class BadgeCellContentViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// Data of the badge cell content.
        /// </summary>
        private readonly BadgeCellContent badgeCellContent;
        /// <summary>
        /// Resolved once per type and shared by every cell.
        /// </summary>
        private static BadgesCache badgesCache = Workflow.Get<BadgesCache>();

        /// <summary>
        /// Whether the badge cell content is displayed.
        /// </summary>
        public bool IsVisible;
        
        #region Event handlers
        /// <summary>
        /// Method that triggers when badge activates.
        /// </summary>
        public void OnBadgeActivated()
        {
            // Repeat activations are ignored, so the view is rebuilt only when visibility really
            // changes.
            if (this.IsVisible)
                return;

            this.IsVisible = true;
            this.RequiresUpdate = true;
        }
        
        /// <summary>
        /// Method that triggers when badge deactivates.
        /// </summary>
        public void OnBadgeDeactivated()
        {
            // Mirrors activation: only a real change from shown to hidden asks for an update.
            if (!this.IsVisible)
                return;

            this.IsVisible = false;
            this.RequiresUpdate = true;
        }
#endregion

        /// <inheritdoc />
        public override FrameworkElement GetRootView()
        {
            if (this.IsVisible)
            {
                // The tooltip shows only when no popup is attached, or when the attached popup id
                // is 0.
                return this.SetProperties(new BadgeViewLogical(this.badgeCellContent.Badge)
                {
                    DisplayTooltip = !badgeCellContent.IsPopupAssigned || badgeCellContent.AssignedPopupId == 0,

                }.GetRootView());
            }

            // A collapsed placeholder keeps the cell present but takes up no layout space while
            // the badge is off.
            return new FrameworkElement
            {
                Visibility = Visibility.Collapsed,
            };
        }

        private StatisticsViewContext Context;
        #region data
        private readonly StatisticsViewData statisticsViewData;
        #endregion
    }
}
