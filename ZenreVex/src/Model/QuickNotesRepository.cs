using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    /// <summary>
    /// The quick notes of all note groups, kept in one file of the Config folder and read once for
    /// the whole program, so every instance sees the same lists.
    /// </summary>
    public class QuickNotesRepository
    {
        private static readonly object Sync = new object();
        private static List<NoteGroupQuickNotes> groups;

        private static string Path => Directories.Config + "\\QuickNotes.cg";

        /// <summary>
        /// Null when the group has no quick notes saved.
        /// </summary>
        public NoteGroupQuickNotes Get(Guid groupId)
        {
            lock (Sync)
                return Groups.FirstOrDefault(x => x.GroupId == groupId);
        }

        /// <summary>
        /// Replaces the group's quick notes, writes the file, and tells the menus.
        /// </summary>
        public void Save(NoteGroupQuickNotes notes)
        {
            lock (Sync)
            {
                Groups.RemoveAll(x => x.GroupId == notes.GroupId);
                Groups.Add(notes);
                DirectoryHelper.CreateIfNotExists(Directories.Config);
                new SaveLoadObjectProto().SaveObject(Path, Groups);
            }

            Workflow.EventAggregator.GetEvent<QuickNotesSaved>().Publish(notes);
        }

        private static List<NoteGroupQuickNotes> Groups =>
            groups ??= new SaveLoadObjectProto().TryLoadObject<List<NoteGroupQuickNotes>>(Path) ?? new List<NoteGroupQuickNotes>();
    }
}
