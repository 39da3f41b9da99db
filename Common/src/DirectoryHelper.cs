using System.IO;

namespace Common
{
    public static class DirectoryHelper
    {
        public static void CreateIfNotExists(string directory)
        {
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// Deletes the directory with everything in it; a missing directory is no error.
        /// </summary>
        public static void DeleteIfExists(string directory)
        {
            if (Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>
        /// The absolute path of the directory that holds the file.
        /// </summary>
        public static string GetDirectoryAbsolutePath(string fileName)
        {
            return Path.GetDirectoryName(Path.GetFullPath(fileName));
        }
    }
}
