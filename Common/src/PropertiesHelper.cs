using System.Reflection;

namespace Common
{
    /// <summary>
    /// Reads a text of a resource class (a class of static string properties, one per key) by its
    /// key, for texts chosen at run time.
    /// </summary>
    public static class PropertiesHelper<T>
    {
        /// <summary>
        /// The text under the key; null when the class has no such text.
        /// </summary>
        public static string GetValue(string key)
        {
            return typeof(T).GetProperty(key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as string;
        }
    }
}
