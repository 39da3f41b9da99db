using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// The entities of one type, loaded from the files in their folder and its subfolders (locked
    /// ones through LockedObjectHelper) and saved back one file per entity. An entity stays in the
    /// subfolder it was loaded from, kept in its PathDirectory.
    /// </summary>
    public class Repository<T> where T : MultiEntity
    {
        private readonly string _directory;

        /// <summary>
        /// The file each entity was loaded from or last saved to, by id, so a renamed entity
        /// replaces its old file instead of leaving a second copy.
        /// </summary>
        private readonly Dictionary<int, string> _files = new Dictionary<int, string>();

        public List<T> ListObjects { get; } = new List<T>();

        public Repository() : this(PathsProvider.GetAbsoluteDir<T>())
        {
        }

        public Repository(string directory)
        {
            _directory = directory;

            if (!Directory.Exists(directory))
                return;

            foreach (string file in LockedObjectHelper.GetMultiEntityFiles<T>(directory, SearchOption.AllDirectories))
            {
                T entity;
                try
                {
                    entity = LockedObjectHelper.DecryptAndLoad<T>(file);
                }
                catch (Exception e)
                {
                    // One unreadable file must not keep the other entities from loading.
                    LogSessions.Main.LogException($"in Repository<{typeof(T).Name}> loading {file}", e);
                    continue;
                }

                if (entity == null)
                    continue;

                entity.PathDirectory = Path.GetDirectoryName(file);
                _files[entity.Id] = file;
                ListObjects.Add(entity);
            }
        }

        public T GetById(int id)
        {
            return ListObjects.FirstOrDefault(x => x.Id == id);
        }

        public bool Contains(int id)
        {
            return ListObjects.Any(x => x.Id == id);
        }

        /// <summary>
        /// Adds the entity to the list only; SaveObject writes it.
        /// </summary>
        public void AddObject(T entity)
        {
            ListObjects.Add(entity);
        }

        /// <summary>
        /// Writes the entity to its file (encrypted when it is locked) and puts it in the place of
        /// the listed entity with its id.
        /// </summary>
        public void SaveObject(T entity)
        {
            string directory = entity.PathDirectory ?? _directory;
            string path;
            if (entity.IsLocked)
            {
                path = LockedObjectHelper.SaveLockedEntity(entity, directory);
            }
            else
            {
                DirectoryHelper.CreateIfNotExists(directory);
                path = Path.Combine(directory, SavingByNameIdService.GetFileName(entity.Name, entity.Id, PathsProvider.GetExtension<T>()));
                new SaveLoadObjectProto().SaveObject(path, entity);
            }

            entity.PathDirectory = directory;

            if (_files.TryGetValue(entity.Id, out string oldPath) && oldPath != path && File.Exists(oldPath))
                File.Delete(oldPath);
            _files[entity.Id] = path;

            int index = ListObjects.FindIndex(x => x.Id == entity.Id);
            if (index >= 0)
                ListObjects[index] = entity;
        }

        /// <summary>
        /// Takes the entity (any listed one with its id) out of the list, deletes its file and
        /// tells the program (MultiEntityDeleted).
        /// </summary>
        public void RemoveAndDeleteObject(T entity)
        {
            ListObjects.RemoveAll(x => x.Id == entity.Id);

            if (_files.TryGetValue(entity.Id, out string path))
            {
                if (File.Exists(path))
                    File.Delete(path);
                _files.Remove(entity.Id);
            }

            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Publish(entity);
        }
    }
}
