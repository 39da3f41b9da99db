using System.Windows;
using Common;

namespace ZenreVex.DataView
{
    public partial class StatNoteMarkerVisibilityController
    {
        /// <summary>
        /// Watches the stat view (a cell spanning rows top..bottom and columns left..right of its
        /// grid) for notes on its filter: the marker is made when the view is loaded with notes
        /// there, and shown or hidden as notes are saved later.
        /// </summary>
        public StatNoteMarkerVisibilityController(FrameworkElement view, StatisticsViewData data, int filterId, int top, int right, int bottom, int left)
        {
            this.view = view;
            this.data = data;
            this.filterId = filterId;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            this.left = left;
            player = data.Player;

            view.Loaded += OnViewLoaded;
            Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(OnNotesSaved);
        }
    }
}
