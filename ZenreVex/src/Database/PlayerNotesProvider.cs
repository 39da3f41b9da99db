using System.Collections.Generic;
using System.Globalization;
using Common;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Players' notes, each player's stored whole in large_objects and kept in memory once read.
    /// </summary>
    public class PlayerNotesProvider
    {
        private readonly Dictionary<NicknameRoom, List<Note>> _notes = new Dictionary<NicknameRoom, List<Note>>();

        [ProtoContract]
        private class StoredNotes
        {
            [ProtoMember(1)]
            public List<Note> Notes = new List<Note>();
        }

        /// <summary>
        /// A copy of the player's notes, oldest first; empty when he has none.
        /// </summary>
        public List<Note> GetNotes(NicknameRoom player)
        {
            lock (_notes)
                return new List<Note>(GetOrLoad(player));
        }

        public void AddNote(NicknameRoom player, Note note)
        {
            lock (_notes)
            {
                var notes = GetOrLoad(player);
                notes.Add(note);
                Store(player, notes);
            }
        }

        /// <summary>
        /// Replaces all the player's notes.
        /// </summary>
        public void SaveNotes(NicknameRoom player, List<Note> notes)
        {
            lock (_notes)
            {
                _notes[player] = new List<Note>(notes);
                Store(player, notes);
            }
        }

        private List<Note> GetOrLoad(NicknameRoom player)
        {
            if (!_notes.TryGetValue(player, out var notes))
            {
                var bytes = LargeObjectsTableHelper.Load(GetKey(player));
                notes = bytes == null ? new List<Note>() : ProtoHelper.Deserialize<StoredNotes>(bytes).Notes;
                _notes[player] = notes;
            }

            return notes;
        }

        private static void Store(NicknameRoom player, List<Note> notes)
        {
            LargeObjectsTableHelper.Save(GetKey(player), ProtoHelper.SerializeToBytes(new StoredNotes { Notes = notes }));
        }

        /// <summary>
        /// The room number comes first, so any nickname gives a distinct key: "player_notes/10/Bob".
        /// </summary>
        private static string GetKey(NicknameRoom player)
        {
            return "player_notes/" + ((int)player.Room).ToString(CultureInfo.InvariantCulture) + "/" + player.Nickname;
        }
    }
}
