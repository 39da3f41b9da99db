/*
 * Lists only the notes whose FilterId matches this stat, and stamps new notes with that id.
 */
using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The player's notes written on one stat (FilterId).
    /// </summary>
    public class StatNotesListView : NotesListView
    {
        /// <summary>
        /// The whole PlayerNotes also goes to the base; after a save, the window's notes helper
        /// replaces its Notes.
        /// </summary>
        public StatNotesListView(PlayerNotes playerNotes, int filterId)
            : base(playerNotes.Notes.Where(x => x.FilterId == filterId), playerNotes)
        {
            FilterId = filterId;
        }

        public int FilterId { get; }

        public override Note CreateEmptyNote()
        {
            Note note = base.CreateEmptyNote();
            note.FilterId = FilterId;
            return note;
        }
    }
}
