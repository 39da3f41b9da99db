using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The editable text of a note (a flow document kept as XAML) and the hands linked into it.
    /// </summary>
    public class NoteBox : RichTextBox
    {
        private readonly List<NotedHand> notedHands;

        public NoteBox(NoteBoxData data)
        {
            notedHands = data.NotedHands?.ToList() ?? new List<NotedHand>();
            Document = string.IsNullOrWhiteSpace(data.DocumentsXaml)
                ? new FlowDocument(new Paragraph())
                : (FlowDocument)XamlReader.Parse(data.DocumentsXaml);

            Background = Brushes.Transparent;
            BorderThickness = new Thickness(0);
            FontSize = ConfigNotes.I.NotesFontSize;
            Foreground = BrushCache.Default.GetBrush(ConfigNotes.I.NotesForeground);
            CaretBrush = Foreground;
        }

        /// <summary>
        /// Writes the hand's number and date at the position and links the hand to the note.
        /// </summary>
        public void InsertHand(Hand hand, TextPointer position)
        {
            new Run($"[#{hand.GameNumber} {hand.DatePlayed:g}] ", position);
            if (hand.IdInDatabase != null)
                notedHands.Add(new NotedHand { HandId = hand.IdInDatabase.Value });
        }

        public void SetCaretBeforeFirstBlock()
        {
            CaretPosition = Document.Blocks.FirstBlock?.ContentStart ?? Document.ContentStart;
            Focus();
        }

        /// <summary>
        /// A document with no text is stored as empty text, so an untouched new note counts as
        /// empty.
        /// </summary>
        public NoteBoxData GetNoteBoxData()
        {
            string text = new TextRange(Document.ContentStart, Document.ContentEnd).Text;
            return new NoteBoxData
            {
                DocumentsXaml = string.IsNullOrWhiteSpace(text) ? "" : XamlWriter.Save(Document),
                NotedHands = notedHands.ToList()
            };
        }
    }
}
