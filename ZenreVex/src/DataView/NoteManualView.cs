using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One note: the date it was written above its text, and a separator below, in the look of
    /// ConfigNotes.
    /// </summary>
    public class NoteManualView : StackPanel
    {
        private readonly Note note;

        public NoteManualView(Note note)
        {
            this.note = note;
            NoteBox = new NoteBox(note.NoteBoxData);

            Children.Add(new TextBlock
            {
                Text = note.DateWritten.ToString("g"),
                FontSize = ConfigNotes.I.DateFontSize,
                Foreground = BrushCache.Default.GetBrush(ConfigNotes.I.DateForeground)
            });
            Children.Add(NoteBox);
            Children.Add(new Border
            {
                Height = 1,
                Margin = new Thickness(0, 2, 0, 2),
                Background = BrushCache.Default.GetBrush(ConfigNotes.I.SeparatorBrush)
            });
        }

        public NoteBox NoteBox { get; }

        /// <summary>
        /// The note with the text and hands as edited.
        /// </summary>
        public Note GetNote()
        {
            return new Note
            {
                Id = note.Id,
                NoteGroupId = note.NoteGroupId,
                NoteGroupName = note.NoteGroupName,
                DateWritten = note.DateWritten,
                FilterId = note.FilterId,
                NoteBoxData = NoteBox.GetNoteBoxData()
            };
        }
    }
}
