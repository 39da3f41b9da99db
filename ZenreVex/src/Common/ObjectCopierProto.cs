namespace ZenreVex.Common
{
    /// <summary>
    /// Copies objects for the program's clipboard, so what was copied doesn't change with later
    /// edits of its source.
    /// </summary>
    public class ObjectCopierProto
    {
        public T Clone<T>(T obj) where T : class
        {
            return obj.CloneByProto();
        }
    }
}
