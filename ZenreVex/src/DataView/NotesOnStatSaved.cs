using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Published when notes written on a stat are saved, so the stat's note markers show or hide.
    /// </summary>
    public class NotesOnStatSaved : CompositePresentationEvent<NotesSavedEventArgs> { }
}
