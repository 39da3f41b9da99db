/*
 * Checks which notes a notes container shows for one group: notes carrying the group's id, plus
 * notes without an id whose group name matches, ordered by date written, oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using Xunit;

namespace ZenreVex.Tests.DataView
{
    public class NotesHelperTests
    {
        [Fact]
        public void ANotesContainerShowsItsGroupsNotesOldestFirstAndOldNotesByGroupName()
        {
            var groupId = Guid.NewGuid();
            var day = new DateTime(2021, 5, 1);
            var notes = new List<Note>
            {
                new Note { Id = Guid.NewGuid(), NoteGroupId = groupId, DateWritten = day.AddDays(2) },
                new Note { Id = Guid.NewGuid(), NoteGroupId = Guid.NewGuid(), NoteGroupName = "Tells", DateWritten = day },
                // Stored before notes had group ids: found by the group's name.
                new Note { Id = Guid.NewGuid(), NoteGroupName = "Tells", DateWritten = day.AddDays(1) },
                new Note { Id = Guid.NewGuid(), NoteGroupName = "Other", DateWritten = day }
            };

            List<Note> shown = NotesHelper.GetNotesToShow("Tells", groupId, notes, null).ToList();

            // notes[1] is left out although its name is Tells, because it carries a different
            // group id; notes[3] has another name. The id-less note is a day older than notes[0],
            // so it comes first.
            Assert.Equal(new[] { notes[2], notes[0] }, shown);
        }
    }
}
