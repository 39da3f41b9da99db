using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The notes written on one player.
    /// </summary>
    public class PlayerNotes
    {
        public NicknameRoom Player { get; set; }

        public List<Note> Notes { get; set; } = new List<Note>();
    }
}
