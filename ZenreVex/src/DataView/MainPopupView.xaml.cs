/*
 * A tab control whose template supplies close and minimize buttons. OnApplyTemplate wires the
 * close button to close the window that contains the control. It also pins that window when the
 * data context's Context reports IsRangeResearchReport. TabsPlacement is a dependency property
 * defaulting to TopLeft.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using MaterialGglDesign;

namespace ZenreVex.DataView
{
    public class MainPopupView : MaterialTabControl
    {
        private Button CloseButton => (Button)this.GetTemplateChild("PART_CloseButton");
        private Button MinimizeButton => (Button)this.GetTemplateChild("PART_MinimizeButton");

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Requires the template to provide PART_CloseButton as a Button; otherwise the getter
            // yields null and subscribing throws.
            CloseButton.Click += (sender, args) =>
            {
                this.FindParentWindow().Close();
            };

            // If Cast yields null, the null-conditional chain gives null, which does not equal
            // true, so the window stays unpinned.
            if (DataContext.Cast<MainPopupViewModel>()?.Context.IsRangeResearchReport == true)
            {
                PinableWindowHelper.SetIsPinned(this.FindParentWindow(), true);
            }
        }

        public static readonly DependencyProperty TabsPlacementProperty = DependencyProperty.Register("TabsPlacement", typeof(PopupTabsPlacement), typeof(MaterialTabControl), new PropertyMetadata(PopupTabsPlacement.TopLeft));
        
        public PopupTabsPlacement TabsPlacement
        {
            get { return (PopupTabsPlacement) GetValue(TabsPlacementProperty); }
            set { SetValue(TabsPlacementProperty, value); }
        }
    }
}
