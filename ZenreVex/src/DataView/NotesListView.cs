using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The notes of one player that a popup lets the user edit, one NoteManualView each; new notes
    /// go into NoteGroupId. The window's SaveNotesInWindowHelper saves them when RequiresSave.
    /// </summary>
    public class NotesListView : StackPanel
    {
        private readonly HashSet<Guid> givenNoteIds;

        public NotesListView(IEnumerable<Note> notes, PlayerNotes playerNotes = null)
        {
            PlayerNotes = playerNotes;
            var list = notes.ToList();
            givenNoteIds = new HashSet<Guid>(list.Select(x => x.Id));
            foreach (Note note in list)
                InsertNote(note, prependedData: false);
        }

        /// <summary>
        /// All the player's notes as the statistics data holds them, when the list was made from
        /// them; they are replaced by the saved notes.
        /// </summary>
        public PlayerNotes PlayerNotes { get; }

        public Guid NoteGroupId { get; set; }

        public string NoteGroupName { get; set; }

        /// <summary>
        /// A note was changed, added or had a hand inserted since the list was made.
        /// </summary>
        public bool RequiresSave { get; set; }

        /// <summary>
        /// The note the user last typed in, where a clicked hand is inserted.
        /// </summary>
        public NoteManualView LastFocusedNoteView { get; private set; }

        public virtual Note CreateEmptyNote()
        {
            return new Note
            {
                Id = Guid.NewGuid(),
                NoteGroupId = NoteGroupId,
                NoteGroupName = NoteGroupName,
                DateWritten = DateTime.Now,
                NoteBoxData = new NoteBoxData { DocumentsXaml = "", NotedHands = new List<NotedHand>() }
            };
        }

        /// <summary>
        /// Shows the note first in the list, or last when not prependedData.
        /// </summary>
        public NoteManualView InsertNote(Note note, bool prependedData = true)
        {
            var view = new NoteManualView(note);
            view.NoteBox.TextChanged += (s, e) => RequiresSave = true;
            view.NoteBox.GotKeyboardFocus += (s, e) => LastFocusedNoteView = view;

            if (prependedData)
                Children.Insert(0, view);
            else
                Children.Add(view);

            return view;
        }

        /// <summary>
        /// Replaces in the player's notes those this list was given by the list's notes now;
        /// notes left empty are dropped.
        /// </summary>
        public void WriteNotesTo(List<Note> notes)
        {
            notes.RemoveAll(x => givenNoteIds.Contains(x.Id));
            foreach (NoteManualView view in Children.OfType<NoteManualView>())
            {
                Note note = view.GetNote();
                if (!note.NoteBoxData.IsEmpty())
                    notes.Add(note);
            }
        }
    }
}
