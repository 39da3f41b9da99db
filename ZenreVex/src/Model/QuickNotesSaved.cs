using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Model
{
    /// <summary>Published with a note group's quick notes after they are saved.</summary>
    public class QuickNotesSaved : CompositePresentationEvent<NoteGroupQuickNotes> { }
}
