using System;
using System.IO;
using ZenreVex.Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// Moves imported hand history files out of the watched folders into the archive folder.
    /// </summary>
    public class ArchiveService
    {
        /// <summary>
        /// Moves the file into the archive directory under its own name (numbered when the name is
        /// taken). A stream the caller holds on the file is closed first. Failures are logged.
        /// </summary>
        public void ArchiveFile(string file, string archiveDirectory, FileStream fs, bool toLog)
        {
            try
            {
                fs?.Dispose();
                if (string.IsNullOrWhiteSpace(archiveDirectory) || !File.Exists(file))
                    return;

                Directory.CreateDirectory(archiveDirectory);
                string name = Path.GetFileNameWithoutExtension(file);
                string extension = Path.GetExtension(file);
                string target = Path.Combine(archiveDirectory, name + extension);
                for (int i = 1; File.Exists(target); i++)
                    target = Path.Combine(archiveDirectory, $"{name} ({i}){extension}");

                File.Move(file, target);
                if (toLog)
                    LogSessions.AutoImport.LogMessage($"Archived {file} to {target}");
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                LogSessions.AutoImport.LogExceptionUnique("in ArchiveService.ArchiveFile", e);
            }
        }
    }
}
