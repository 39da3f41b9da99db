using System.Collections.Generic;
using System.Linq;
using ZenreVex.Import.Providers.HandsFromFiles;

namespace ZenreVex.Common.Extensions
{
    public static class HandHistoryFilesExtensions
    {
        /// <summary>
        /// The files with a hand history extension; null for null.
        /// </summary>
        public static IEnumerable<string> WithHandHistoryFilesExtensions(this IEnumerable<string> files)
        {
            return files?.Where(HandHistoryFilesHelper.HasHandHistoryFileExtension).ToList();
        }
    }
}
