using System;
using System.IO;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>
    /// Protobuf-net round trips in memory: to bytes, or to a Base64 string that can travel as text.
    /// Without a model argument the default model (the program's registered metadata) is used.
    /// </summary>
    public static class ProtoHelper
    {
        public static byte[] SerializeToBytes(object obj)
        {
            return SerializeToBytes(obj, RuntimeTypeModel.Default);
        }

        public static byte[] SerializeToBytes(object obj, RuntimeTypeModel model)
        {
            using (var stream = new MemoryStream())
            {
                model.Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Serializes with the given model, so an object of an older layout can be written and
        /// then read back with Deserialize into the current one.
        /// </summary>
        public static string SerializeToString(object obj, RuntimeTypeModel model)
        {
            return Convert.ToBase64String(SerializeToBytes(obj, model));
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            return bytes.Deserialize<T>(RuntimeTypeModel.Default);
        }

        public static T Deserialize<T>(string base64)
        {
            return Deserialize<T>(Convert.FromBase64String(base64));
        }

        public static T Deserialize<T>(this byte[] bytes, RuntimeTypeModel model)
        {
            using (var stream = new MemoryStream(bytes))
                return model.Deserialize<T>(stream);
        }
    }
}
