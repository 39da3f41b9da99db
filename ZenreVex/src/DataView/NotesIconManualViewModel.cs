using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Whose notes icon it is, of which game type, and in which statistics view.
    /// </summary>
    public class NotesIconManualViewModel
    {
        public NotesIconManualViewModel(NicknameRoom player, GameTypeOption gameType, StatisticsViewContext context)
        {
            Player = player;
            GameType = gameType;
            Context = context;
        }

        public NicknameRoom Player { get; }

        public GameTypeOption GameType { get; }

        public StatisticsViewContext Context { get; }

        /// <summary>
        /// The note groups of the view; none when it has no notes containers.
        /// </summary>
        public IEnumerable<NoteGroup> GetNoteGroups()
        {
            return Context.NoteGroups ?? Enumerable.Empty<NoteGroup>();
        }
    }
}
