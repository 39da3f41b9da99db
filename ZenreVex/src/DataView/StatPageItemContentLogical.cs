using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Makes the logical view of a stat page item's content: a stats table, a preflop diagram or
    /// the notes of a note group.
    /// </summary>
    public static class StatPageItemContentLogical
    {
        /// <summary>
        /// Null for a content that has no view here.
        /// </summary>
        public static FrameworkElementLogical Create(ProtoObject content, StatisticsViewData data, StatisticsViewContext context)
        {
            switch (content)
            {
                case StatsTable statsTable:
                    return new StatsTableViewLogical(statsTable, data, context);
                case PreflopDiagramOptions preflopDiagramOptions:
                    return new PreflopDiagramViewLogical(preflopDiagramOptions, data, context, false);
                case NotesContainer notesContainer:
                    return new NotesContainerViewLogical(notesContainer, data, context, 0);
                default:
                    return null;
            }
        }
    }
}
