using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Import.Providers.HandsFromFiles;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Import
{
    /// <summary>
    /// Hand history files and the hands in them.
    /// </summary>
    public static class HandsFromFilesProvider
    {
        /// <summary>
        /// The hand history files (by extension) in the directory and its subdirectories, in name
        /// order.
        /// </summary>
        public static IEnumerable<string> GetHhFiles(string directory)
        {
            return Directory.GetFiles(directory, "*", SearchOption.AllDirectories)
                .Where(HandHistoryFilesHelper.HasHandHistoryFileExtension)
                .OrderBy(x => x, System.StringComparer.Ordinal);
        }

        /// <summary>
        /// As GetHhFiles, without the files of the rooms' temporary data folders.
        /// </summary>
        public static IEnumerable<string> GetHhFilesExcludingTempData(string directory)
        {
            return GetHhFiles(directory).Where(x => !AutoImportHelper.IsFileContainsTempData(x));
        }

        /// <summary>
        /// The hands of the file, read lightly; hands that can't be read are logged and left out.
        /// </summary>
        public static IEnumerable<HandLightParseResult> GetHandsLightFromFile(string file)
        {
            return HhParsers.SplitHands(ReadFile(file)).Select(ParseLightHelper.ParseLightOrCatch).NotNull();
        }

        /// <summary>
        /// The hands of the file; hands that can't be read are logged and left out.
        /// </summary>
        public static IEnumerable<Hand> GetHandsFromFile(string file)
        {
            return HhParsers.SplitHands(ReadFile(file)).Select(Hand.FromHandHistory).NotNull();
        }

        /// <summary>
        /// The file's text; the room may still be writing it, so it is read shared.
        /// </summary>
        public static string ReadFile(string file)
        {
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
                return reader.ReadToEnd();
        }
    }
}
