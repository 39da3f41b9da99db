/*
 * Decides whether a file is worth importing: the extension is checked first, a file whose name
 * marks a tournament summary is accepted without being opened, and any other file has its first
 * 16K characters searched for an iPoker document or a line that starts a hand. Read failures are
 * logged once and count as unsupported.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Import.Providers.HandsFromFiles;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Import
{
    public static class HhFileFormatHelper
    {
        /// <summary>
        /// Whether a file is a hand history of a format the program reads, or a tournament summary:
        /// a hand history extension, and a hand or a summary in the file's beginning.
        /// </summary>
        public static Func<string, bool> HasSupportedHhFileFormat { get; } = file =>
        {
            if (!HandHistoryFilesHelper.HasHandHistoryFileExtension(file))
                return false;
            if (TournamentSummaryParseHelper.IsTournamentSummary(file.GetJustFileName()))
                return true;

            try
            {
                string beginning = ReadBeginning(file);
                // Trimming the byte order mark and the carriage return lets a hand start be
                // recognized on the file's first line and in CRLF files.
                return IPokerHhParser.CanParse(beginning) || beginning.Split('\n').Any(x => HhParsers.IsHandStart(x.Trim('\uFEFF', ' ', '\t', '\r')));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                LogSessions.Import.LogExceptionUnique("in HhFileFormatHelper.HasSupportedHhFileFormat", e);
                return false;
            }
        };

        private static string ReadBeginning(string file)
        {
            // The file is opened shared, so it can be read while the room is still writing it.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream, true))
            {
                var buffer = new char[16 * 1024];
                int read = reader.ReadBlock(buffer, 0, buffer.Length);
                // ReadBlock stops early only at the end of the file, so a short file yields just
                // the characters it has.
                return new string(buffer, 0, read);
            }
        }
    }
}
