using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Moving and resizing of page items: a drag of one of an item's thumbs is one undo step; the
    /// thumb's alignment tells which edge or corner it moves (the top bar moves the item).
    /// </summary>
    public partial class EditorResources : ResourceDictionary
    {
        public EditorResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A click on an item selects it, except a click on a table's cell: that selects the cell,
        /// so Delete then clears cells and leaves the table where it is.
        /// </summary>
        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!((sender as FrameworkElement)?.DataContext is StatPageItemViewModel item))
                return;

            if ((e.OriginalSource as DependencyObject)?.FindParent<StatsTableView>() != null)
            {
                if (item.Content is StatsTableViewModel table && item.Parent is StatPageViewModel page)
                    page.FocusedStatsTable = table;
                return;
            }

            item.IsSelected = true;
        }

        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            var thumb = (Thumb)sender;
            if (thumb.DataContext is StatPageItemViewModel item)
            {
                var root = (FrameworkElement)thumb.Parent;
                item.OnDragStarted(root.ActualWidth, root.ActualHeight);
            }
        }

        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = (Thumb)sender;
            if (thumb.DataContext is StatPageItemViewModel item && item.DragObserver != null)
                item.OnDragDelta(e.HorizontalChange, e.VerticalChange, thumb.HorizontalAlignment, thumb.VerticalAlignment);
        }

        private void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var thumb = (Thumb)sender;
            if (thumb.DataContext is StatPageItemViewModel item && item.DragObserver != null)
            {
                item.OnDragCompleted();
                item.DragObserver = null;
            }
        }
    }
}
