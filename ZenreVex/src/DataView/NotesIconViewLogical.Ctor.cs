/*
 * Stores the player's statistics data and view context given for the notes icon.
 */
namespace ZenreVex.DataView
{
    public partial class NotesIconViewLogical
    {
        public NotesIconViewLogical(StatisticsViewData data, StatisticsViewContext context)
        {
            _statisticsViewData = data;
            _statisticsViewContext = context;
        }
    }
}
