using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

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

        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is StatPageItemViewModel item)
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
