using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Quick notes: a ready text added as a new note of a player in one click, linked to the hand
    /// it was taken on.
    /// </summary>
    public class QuickNotesService
    {
        private static readonly XNamespace PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public void AddQuickNote(NicknameRoom player, NoteGroup noteGroup, string text, Hand hand)
        {
            var notedHands = new List<NotedHand>();
            if (hand?.IdInDatabase != null)
                notedHands.Add(new NotedHand { HandId = hand.IdInDatabase.Value });

            var note = new Note
            {
                Id = Guid.NewGuid(),
                NoteGroupId = noteGroup.Id,
                NoteGroupName = noteGroup.Title,
                DateWritten = DateTime.Now,
                NoteBoxData = new NoteBoxData { DocumentsXaml = ToFlowDocumentXaml(text), NotedHands = notedHands }
            };

            Workflow.Get<PlayerNotesProvider>().AddNote(player, note);
        }

        /// <summary>
        /// The text as the XAML of a flow document with one paragraph, the form notes are
        /// edited in.
        /// </summary>
        private static string ToFlowDocumentXaml(string text)
        {
            return new XElement(PresentationNamespace + "FlowDocument",
                new XElement(PresentationNamespace + "Paragraph",
                    new XElement(PresentationNamespace + "Run", new XAttribute("Text", text ?? "")))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
