using System;
using System.IO;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// The hand history files imported before (imported_files), each with the size and the time
    /// of its last change when it was imported.
    /// </summary>
    public static class ImportedFilesService
    {
        /// <summary>
        /// Whether the file was imported; with checkChanges, only when it has not changed since.
        /// A failure is logged and gives false, so the file is read again.
        /// </summary>
        public static bool IsFileImportedOrCatch(string file, bool checkChanges)
        {
            try
            {
                var rows = "select last_modified_date, file_size from imported_files where file_path = @path".ExecuteQuery(
                    dr => (Date: dr.IsDBNull(0) ? (DateTime?)null : dr.GetDateTime(0), Size: dr.IsDBNull(1) ? (long?)null : dr.GetInt64(1)),
                    new NpgsqlParameter("path", file));
                if (rows.Count == 0)
                    return false;
                if (!checkChanges)
                    return true;

                var info = new FileInfo(file);
                return rows[0].Size == info.Length && rows[0].Date.HasValue && Math.Abs((rows[0].Date.Value - info.LastWriteTime).TotalMilliseconds) < 1;
            }
            catch (Exception e)
            {
                LogSessions.Import.LogExceptionUnique("in ImportedFilesService.IsFileImportedOrCatch", e);
                return false;
            }
        }

        /// <summary>
        /// Records the file as imported as it is now.
        /// </summary>
        public static void MarkFileAsImported(string file)
        {
            var info = new FileInfo(file);
            "select update_imported_file(@path, @date, @size)".ExecuteScalar(
                new NpgsqlParameter("path", file),
                new NpgsqlParameter("date", NpgsqlDbType.Timestamp) { Value = DateTime.SpecifyKind(info.LastWriteTime, DateTimeKind.Unspecified) },
                new NpgsqlParameter("size", info.Length));
        }
    }
}
