using Common;
using ZenreVex.Database;
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class StatNotesDialogView
    {
        /// <summary>
        /// The player's notes on the stat (filterId), from his notes in the data (read from the
        /// database when the data has none); the list shows once there are notes, and a click in
        /// it pins the popup.
        /// </summary>
        public StatNotesDialogView(StatisticsViewData data, StatisticsViewContext context, int filterId)
        {
            _statisticsViewData = data;
            _statisticsViewContext = context;
            FilterId = filterId;

            if (data.PlayerNotes == null)
                data.WithNotes(Workflow.Get<PlayerNotesProvider>().GetNotes(data.Player));

            StatNotesList = new StatNotesListView(data.PlayerNotes, filterId);
            StatNotesList.Visibility = StatNotesList.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            StatNotesList.PreviewMouseDown += OnStatNotesListMouseButton;
        }
    }
}
