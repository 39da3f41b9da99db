using Common;
using System;
using System.IO;

namespace ConvertFrom2_0Lib
{
    /// <summary>
    /// Brings objects saved before a refactoring of their classes into the current model: every
    /// file of the given extension in dir is read by the given loader (whose model knows the old
    /// contracts) and handed to convert, which makes and saves the current object. The old files
    /// are left where they are.
    /// </summary>
    public static class RefactoredObjectConverter
    {
        public static void ConvertAll<T>(string dir, string extension, Action<T> convert, bool includeSubdirectories, SaveLoadObjectProto loader)
        {
            // Nothing was saved by the old version.
            if (!Directory.Exists(dir))
                return;

            var searchOption = includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string path in Directory.GetFiles(dir, "*" + extension, searchOption))
                convert(loader.LoadObject<T>(path));
        }
    }
}
