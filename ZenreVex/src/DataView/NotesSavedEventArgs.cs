using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Notes on a player were saved from a stat (FilterId); PlayerNotes are all his notes now.
    /// </summary>
    public class NotesSavedEventArgs
    {
        public NicknameRoom Player { get; set; }

        public int FilterId { get; set; }

        public PlayerNotes PlayerNotes { get; set; }
    }
}
