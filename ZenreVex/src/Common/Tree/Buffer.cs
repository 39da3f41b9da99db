namespace ZenreVex.Common
{
    /// <summary>
    /// The program's own clipboard for cut and copied view models and tree items: one piece of
    /// data, replaced by each SetData.
    /// </summary>
    public static class Buffer
    {
        private static object _data;

        public static void SetData(object data)
        {
            _data = data;
        }

        /// <summary>
        /// The data when it is a T, else default(T).
        /// </summary>
        public static T GetData<T>()
        {
            return _data is T data ? data : default(T);
        }
    }
}
