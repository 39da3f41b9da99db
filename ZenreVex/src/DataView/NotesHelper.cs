using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public static class NotesHelper
    {
        /// <summary>
        /// The notes of the note group, oldest first. A note stored without a group id belongs to
        /// the group of its name.
        /// </summary>
        public static IEnumerable<Note> GetNotesToShow(string noteGroupTitle, Guid noteGroupId, IEnumerable<Note> notes, StatisticsViewContext context)
        {
            return notes.Where(x => x.NoteGroupId == noteGroupId || (x.NoteGroupId == Guid.Empty && x.NoteGroupName == noteGroupTitle))
                        .OrderBy(x => x.DateWritten);
        }
    }
}
