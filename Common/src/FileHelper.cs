using System.IO;

namespace Common
{
    /// <summary>
    /// Path helpers for the program's files. Paths use either separator.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// The file name with its extension, without the directory.
        /// </summary>
        public static string GetJustFileName(this string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// The directory part of a file path.
        /// </summary>
        public static string GetDirFromPath(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// The path that a file of the same name has in another directory.
        /// </summary>
        public static string GetFilePathInAnotherDir(string path, string directory)
        {
            return directory + "\\" + GetJustFileName(path);
        }
    }
}
