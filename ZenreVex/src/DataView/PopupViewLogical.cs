using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A popup's tabs: one StatPageTabItemLogical for each stat page, each holding the page with
    /// its items at their places (see StatPageItemViewLogical). Its view is a tab control; the
    /// pages' views are built later, tab by tab (see ManualPopupHelper.InitializePopup).
    /// </summary>
    public class PopupViewLogical : FrameworkElementLogical
    {
        public readonly Popup Popup;

        public PopupViewLogical(Popup popup, StatisticsViewData data, StatisticsViewContext context)
        {
            Popup = popup;
            Children = new List<FrameworkElementLogical>();

            foreach (StatPage statPage in popup.StatPages)
            {
                var page = new StatPageViewLogical { Header = statPage.Title, Children = new List<FrameworkElementLogical>() };
                foreach (StatPageItem statPageItem in statPage.StatPageItems)
                {
                    FrameworkElementLogical content = StatPageItemContentLogical.Create(statPageItem.Content, data, context);
                    if (content == null)
                        continue;

                    var item = new StatPageItemViewLogical(context)
                    {
                        StatPageItem = statPageItem,
                        Data = data,
                        Player = data.Player,
                    };
                    item.AddLogicalChild(content);
                    // Each item lies at the top left of the page, moved to its place by its margin.
                    Rect bounds = statPageItem.Bounds;
                    item.AlignTopLeft();
                    if (!bounds.IsEmpty)
                        item.Margin = new Thickness(bounds.X, bounds.Y, 0, 0);
                    page.AddLogicalChild(item);
                }

                AddLogicalChild(new StatPageTabItemLogical(statPage.Title, page));
            }
        }

        public override FrameworkElement GetRootView()
        {
            return new TabControl
            {
                Background = Popup.Background.ToBrush(),
                TabStripPlacement = Popup.TabsPlacement == PopupTabsPlacement.Down ? System.Windows.Controls.Dock.Top : (Popup.TabsPlacement == PopupTabsPlacement.LeftTop ? System.Windows.Controls.Dock.Left : System.Windows.Controls.Dock.Bottom),
            };
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((TabControl)rootView).Items.Add(child);
        }
    }
}
