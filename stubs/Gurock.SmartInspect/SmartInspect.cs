// Stand-in for Gurock SmartInspect (logging), which no registry serves: the log owner. Of the
// connections it honours the file protocol, file(filename="..."), and appends each entry to that
// file as one text line; other protocols (pipe, tcp) have no receiver here and are skipped.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Gurock.SmartInspect
{
    public class SmartInspect
    {
        private static readonly Regex FileNameRegex = new Regex("file\\s*\\([^)]*?filename\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);

        private readonly object _sync = new object();
        private string _connections;
        private string _fileName;

        public SmartInspect(string appName)
        {
            AppName = appName;
        }

        public string AppName { get; set; }

        public bool Enabled { get; set; }

        public string Connections
        {
            get => _connections;
            set
            {
                _connections = value;
                Match match = value == null ? Match.Empty : FileNameRegex.Match(value);
                _fileName = match.Success ? match.Groups[1].Value : null;
            }
        }

        internal void Write(Level level, string sessionName, string title, string details)
        {
            if (!Enabled || _fileName == null)
                return;

            string entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{level}\t{AppName}\t{sessionName}\t{title}{Environment.NewLine}";
            if (!string.IsNullOrEmpty(details))
                entry += details.TrimEnd() + Environment.NewLine;

            lock (_sync)
            {
                try
                {
                    File.AppendAllText(_fileName, entry);
                }
                catch (IOException)
                {
                    // Like the library, a log that can't be written never breaks the program.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
