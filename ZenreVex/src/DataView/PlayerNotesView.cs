using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// All the notes on a player to edit: those of each note group under its title, then the
    /// others (notes on stats, notes of groups the view does not have). The window saves them when
    /// it closes.
    /// </summary>
    public class PlayerNotesView : StackPanel
    {
        public PlayerNotesView(NicknameRoom player, GameTypeOption gameType, IEnumerable<NoteGroup> noteGroups, StatisticsViewContext context)
        {
            Background = BrushCache.Default.GetBrush(ConfigNotes.I.Background);
            List<Note> notes = Workflow.Get<PlayerNotesProvider>().GetNotes(player);

            var shownNotes = new List<Note>();
            foreach (NoteGroup group in noteGroups)
            {
                List<Note> groupNotes = NotesHelper.GetNotesToShow(group.Title, group.Id, notes, context).ToList();
                shownNotes.AddRange(groupNotes);
                Children.Add(new NotesContainerManualView(group.Title, group.Id, groupNotes, player, 0, double.PositiveInfinity).WithMargin(bottom: 4));
            }

            List<Note> otherNotes = notes.Except(shownNotes).ToList();
            if (otherNotes.Count > 0)
                Children.Add(new NotesListView(otherNotes));
        }
    }
}
