/*
 * Builds a small square marker for one player's stat filter. It then updates the marker's
 * visibility whenever notes are saved for that player and filter.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;

namespace ZenreVex.DataView
{


    public class StatNoteMarkerViewLogical : FrameworkElementLogical
    {
        #region Properties and fields - Public

        public NicknameRoom Player { get; set; }

        public int FilterId;

        #endregion

        #region Public methods

        public override FrameworkElement GetRootView()
        {
            var rect = new Rectangle
            {
                Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
                Width = 5,
                Height = 5,
                IsHitTestVisible = false
            };

            SetProperties(rect);

            Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(x =>
            {
                // Only events for this marker's filter and player are acted on. The static Equals
                // also handles a null Player on either side. The marker stays shown while any
                // saved note still carries this FilterId, and collapses once none does.
                if (x.FilterId == FilterId && Equals(x.Player, Player))
                {
                    rect.Visibility = x.PlayerNotes.Notes.Any(a => a.FilterId == FilterId)
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                }
            });

            return rect;
        }

        #endregion
    }
}
