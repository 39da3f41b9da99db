/*
 * Opens a statistics popup window and builds its tabbed view tree. OpenMainPopup creates the popup
 * logical, wraps it in a window, attaches notes, player and placement settings, then calls
 * InitializePopup before showing it. InitializePopup puts a view for each child logical under a
 * tab control and builds the selected tab at once. It queues the other tabs' page items at
 * background priority. Selecting a tab later builds that page's still-uninitialized children at
 * normal priority.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Model;
using Window = System.Windows.Window;

namespace ZenreVex.DataView
{
    public class ManualPopupHelper
    {
        public static Window OpenMainPopup( StatisticsViewData data, StatisticsViewContext context, PopupProfile popupProfile, int firstSelectedTabIndex = 0 )
        {
            MainPopupLogical            mainPopupLogical   = null;
            PopupWindowLogical          popupWindowLogical = null;
            Window                      window             = null;

            // A profile with no stat pages gets no window, so callers must handle a null return.
            if (popupProfile.Popup.StatPages.Count == 0)
            {
                LogSessions.Main.LogWarning("Trying to open popup with StatPages.Count == 0");
                return null;
            }

            mainPopupLogical = new MainPopupLogical(data, context, popupProfile);

            popupWindowLogical = new PopupWindowLogical(mainPopupLogical);
            popupWindowLogical.PinOnMoved = false;
            // The logical's root view must be a Window; the window this call returns is the one
            // used from here on, with GCHelper.CollectAndLog passed for when it closes.
            window             = ((Window)popupWindowLogical.GetRootView()).ToForceGCOnClosed(GCHelper.CollectAndLog);
            window.Title       = data.Nickname;

            // Points the logical back at that same window instance.
            popupWindowLogical.RootView = window;
            ManualTreeHelper.SetLogicalView(window, popupWindowLogical);
            SaveNotesInWindowHelper.SetEnabled(window, true);

            SaveNotesInWindowHelper.SetPlayer(window, data.Psd.Player);

            // Offsets of -50 and -75 shift the window from the mouse position while keeping it on
            // a monitor.
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(window, -50d, -75d);

            PopupHelper.SetIsMainPopup(window, true);
            PopupHelper.SetPlayer(window, data.Player);

            // The tree is built before Show, so the first selected tab already has content when
            // the window appears.
            InitializePopup(window, popupWindowLogical, mainPopupLogical, firstSelectedTabIndex);
            window.Topmost = true;
            window.Show();

            return window;
        }

        private static void PopupTabControlSelectionChanged(TabItem tabItem)
        {
            StatPageViewLogical statPageLogical = null;
            FrameworkElement    statPageRootView = null;

            if (tabItem == null)
                return;

            // The stat page is the tab logical's first child; the handler stops if there is none.
            statPageLogical = ManualTreeHelper.GetLogicalView(tabItem).FirstChild.Cast<StatPageViewLogical>();
            if (statPageLogical == null)
                return;

            statPageRootView = (FrameworkElement)tabItem.Content;

            // Builds only children not yet initialized, which covers a tab selected before its
            // queued background build has run.
            DispatcherHelper.Invoke(() => ManualTreeHelper.BuildNotInitializedChildren(statPageRootView, statPageLogical, null), DispatcherPriority.Normal);
        }

        public static FrameworkElement InitializePopup(FrameworkElement parentView, FrameworkElementLogical parentViewLogical, FrameworkElementLogical popupViewLogical, int firstSelectedTabIndex = 0)
        {
            FrameworkElement              rootView        = null;
            FrameworkElement              itemView        = null;
            TabControl                    popupTabControl = null;

            rootView = ManualTreeHelper.AddRootViewToParent(popupViewLogical, parentView, parentViewLogical);
            popupTabControl = (TabControl)rootView;
            // SelectedItem can be null when nothing is selected; the handler returns early in that
            // case.
            popupTabControl.SelectionChanged += (s, e) =>
            {
                PopupTabControlSelectionChanged(popupTabControl.SelectedItem.Cast<TabItem>());
            };

            foreach (FrameworkElementLogical viewLogical in popupViewLogical.Children)
            {
                itemView = ManualTreeHelper.AddRootViewToParent(viewLogical, rootView, popupViewLogical);
                // A child's first logical becomes the content view inside that child's item view.
                if (viewLogical.FirstChild != null)
                    ManualTreeHelper.AddRootViewToParent(viewLogical.FirstChild, itemView, viewLogical);
            }

            // firstSelectedTabIndex must be a valid index into Children, or this throws. With
            // three pages and index 1, page 1 is built now and pages 0 and 2 are queued below.
            FrameworkElementLogical statPageLogical = popupViewLogical.Children[firstSelectedTabIndex];
            ManualTreeHelper.BuildVisualTree(rootView.Cast<ItemsControl>().Items[firstSelectedTabIndex] as FrameworkElement, statPageLogical.FirstChild, null);

            for (int statPageIndex = 0; statPageIndex < popupViewLogical.Children.Count; statPageIndex++)
            {
                if (statPageIndex == firstSelectedTabIndex)
                    continue;

                var statPageViewLogical = popupViewLogical.Children[statPageIndex].FirstChild.Cast<StatPageViewLogical>();
                if (statPageViewLogical == null)
                    continue;

                // Skips page indexes that have no matching item in the tab control.
                if (popupTabControl.Items.Count < statPageIndex + 1)
                    continue;

                var tabitemView = popupTabControl.Items[statPageIndex].Cast<TabItem>().Content.Cast<FrameworkElement>();
                foreach (var statPageItemLogical in statPageViewLogical.Children)
                {
                    // One background dispatch per page item spreads the building over separate
                    // dispatcher turns.
                    DispatcherHelper.Invoke(() => ManualTreeHelper.BuildVisualTree(tabitemView, statPageItemLogical, null), DispatcherPriority.Background);
                }
            }

            return rootView;
        }
    }
}
