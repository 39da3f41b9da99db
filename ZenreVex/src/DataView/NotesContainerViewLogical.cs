/*
 * Builds the view for one notes container: the container's group title and id pick which of the
 * player's notes to show, with the statistics context as input.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class NotesContainerViewLogical : FrameworkElementLogical
    {
        readonly NotesContainer container;
        readonly StatisticsViewData data;
        readonly StatisticsViewContext parameters;
        readonly double refIndent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            // A player with no notes object gets an empty list, so the view always receives a
            // list.
            return new NotesContainerManualView(container.NoteGroupTitle, container.Id, data.PlayerNotes != null ?
                NotesHelper.GetNotesToShow(container.NoteGroupTitle, container.Id, data.PlayerNotes.Notes, parameters).ToList() :
                new List<Note>(), data.Player, refIndent, double.PositiveInfinity);
        }
    }
}
