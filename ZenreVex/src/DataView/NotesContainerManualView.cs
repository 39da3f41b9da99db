using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A stat page's notes of one note group: the group's title with its quick note menu, and the
    /// notes under it, indented by refIndent, to edit. The popup saves them when it closes.
    /// </summary>
    public class NotesContainerManualView : DockPanel
    {
        public NotesContainerManualView(string noteGroupTitle, Guid noteGroupId, List<Note> notes, NicknameRoom player, double refIndent, double maxHeight)
        {
            MaxHeight = maxHeight;
            Background = BrushCache.Default.GetBrush(ConfigNotes.I.Background);

            var header = new DockPanel();
            header.Children.Add(new QuickNoteMenu
            {
                Player = player,
                NoteGroup = new NoteGroup { Id = noteGroupId, Title = noteGroupTitle },
                RootHeader = "+"
            });
            DockPanel.SetDock(header.Children[0], Dock.Right);
            header.Children.Add(new TextBlock { Text = noteGroupTitle, FontWeight = FontWeights.Bold, Foreground = BrushCache.Default.GetBrush(ConfigNotes.I.NotesForeground) });
            SetDock(header, Dock.Top);
            Children.Add(header);

            Children.Add(new NotesListView(notes) { NoteGroupId = noteGroupId, NoteGroupName = noteGroupTitle }
                .WithMargin(left: refIndent)
                .PackedIntoDarkScrollViewer());
        }
    }
}
