using ProtoBuf.Meta;

namespace ZenreVex.Common
{
    public static class ProtoCloneExtensions
    {
        /// <summary>
        /// A deep copy made by a protobuf round trip of the object's own type: only the saved
        /// members are copied, so the copy shares nothing with the original. Null gives null.
        /// </summary>
        public static T CloneByProto<T>(this T obj) where T : class
        {
            return obj == null ? null : (T)RuntimeTypeModel.Default.DeepClone(obj);
        }
    }
}
