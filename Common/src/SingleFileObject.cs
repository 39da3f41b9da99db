using System;
using System.IO;
using Common.CompositeEvents;

namespace Common
{
    /// <summary>
    /// Base of the settings singletons (ConfigX.I): each lives in one protobuf file,
    /// Config\&lt;type name&gt;.cg under the working directory. The base has no saved members, so
    /// it carries no ProtoContract; the settings classes declare their own.
    /// </summary>
    public abstract class SingleFileObject<T> where T : SingleFileObject<T>
    {
        public string Path
        {
            get { return Environment.CurrentDirectory + "\\Config\\" + typeof(T).Name + ".cg"; }
        }

        /// <summary>
        /// The saved settings, or this instance with its defaults while nothing is saved or the
        /// file can't be read.
        /// </summary>
        public virtual T Load()
        {
            if (File.Exists(Path))
            {
                T loaded = new SaveLoadObjectProto().TryLoadObject<T>(Path);
                if (loaded != null)
                    return loaded;
            }

            return (T)this;
        }

        /// <summary>
        /// Writes the settings to their file and announces them with SingletonChanged&lt;T&gt;.
        /// </summary>
        public void Save()
        {
            DirectoryHelper.CreateIfNotExists(Environment.CurrentDirectory + "\\Config");
            new SaveLoadObjectProto().SaveObject(Path, this);
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish((T)this);
        }
    }
}
