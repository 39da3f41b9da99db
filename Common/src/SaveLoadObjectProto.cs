using System;
using System.IO;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>
    /// Saves objects to files and loads them back with protobuf-net, through the default model or
    /// through the model given to the constructor (e.g. one that reads an older layout).
    /// </summary>
    public class SaveLoadObjectProto
    {
        private readonly RuntimeTypeModel _model;

        public SaveLoadObjectProto() : this(RuntimeTypeModel.Default)
        {
        }

        public SaveLoadObjectProto(RuntimeTypeModel model)
        {
            _model = model;
        }

        public T LoadObject<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return _model.Deserialize<T>(stream);
        }

        /// <summary>
        /// Like LoadObject, but a file that is missing or can't be read gives the default of T.
        /// </summary>
        public T TryLoadObject<T>(string path)
        {
            try
            {
                return LoadObject<T>(path);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Writes the object by its runtime type. The bytes are made before the file is touched, so
        /// a failing serialization leaves an existing file as it was.
        /// </summary>
        public void SaveObject(string path, object obj)
        {
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                _model.Serialize(stream, obj);
                bytes = stream.ToArray();
            }

            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Like SaveObject, but returns false instead of throwing when the object can't be saved.
        /// </summary>
        public bool TrySaveObject(string path, object obj)
        {
            try
            {
                SaveObject(path, obj);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
