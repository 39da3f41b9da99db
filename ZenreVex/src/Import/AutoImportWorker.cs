using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Import.AutoImport;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import
{
    /// <summary>
    /// Watches the folders of the auto-import settings and hands the files that appear or change
    /// there to AutoImportHelper (or, when set, takes the new hands of the other tracker's
    /// database), every Interval. On start it catches up with the files changed in the last
    /// FreshFilesMaxAge. With archiving on, files left unchanged for ArchiveMinAge after their
    /// import, and not changed since, are moved to the archive. It waits while a manual import runs.
    /// </summary>
    public class AutoImportWorker : IDisposable
    {
        private readonly object _sync = new object();
        private readonly HashSet<string> _changedFiles = new HashSet<string>();
        private readonly Dictionary<string, DateTime> _importedFiles = new Dictionary<string, DateTime>();
        private readonly List<FileSystemWatcher> _watchers = new List<FileSystemWatcher>();
        private AutoImportHelper _helper;
        private Timer _timer;
        private int _isImporting;

        public AutoImportWorker()
        {
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigAutoImport>>().Subscribe(_ =>
            {
                if (IsStarted)
                    Watch();
            });
        }

        public static bool IsStarted { get; private set; }

        public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(2);

        public TimeSpan FreshFilesMaxAge { get; set; } = TimeSpan.FromDays(1);

        public TimeSpan ArchiveMinAge { get; set; } = TimeSpan.FromMinutes(10);

        public void Start()
        {
            lock (_sync)
            {
                if (IsStarted)
                    return;

                _helper = new AutoImportHelper();
                IsStarted = true;
                Watch();
                foreach (string file in _helper.GetFreshFilesToAutoImport(FreshFilesMaxAge))
                    _changedFiles.Add(file);
                _timer = new Timer(_ => ImportChanges(), null, TimeSpan.Zero, Interval);
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                IsStarted = false;
                _timer?.Dispose();
                _timer = null;
                _watchers.ForEach(x => x.Dispose());
                _watchers.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Imports what changed since the last time: the other tracker's new hands, or the changed
        /// files, tournament summaries after hands; then archives what is due. One run at a time.
        /// </summary>
        public void ImportChanges()
        {
            if (Interlocked.Exchange(ref _isImporting, 1) == 1)
                return;

            try
            {
                if (!IsStarted || ApplicationHelper.IsShuttingDown || Workflow.Get<ImportStateProvider>().IsManualImportRunning)
                    return;

                if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService != null)
                {
                    _helper.ImportNewHandsFromSideTracker();
                    return;
                }

                List<string> files;
                lock (_sync)
                {
                    files = _changedFiles.Where(File.Exists).ToList();
                    _changedFiles.Clear();
                }

                files.Sort(new AutoImportFilesSorter());
                foreach (string file in files)
                {
                    _importedFiles[file] = DateTime.Now;
                    if (TournamentSummaryParseHelper.IsTournamentSummary(file.GetJustFileName()))
                        _helper.ImportTournamentSummary(file);
                    else
                        _helper.ImportNewHands(_helper.GetHandsToImportFromFile(file));
                }

                ArchiveImportedFiles();
            }
            catch (DataFatalException e)
            {
                LogSessions.AutoImport.LogException("Auto import stopped", e);
                Stop();
            }
            catch (Exception e)
            {
                LogSessions.AutoImport.LogExceptionUnique("in AutoImportWorker.ImportChanges", e);
            }
            finally
            {
                Interlocked.Exchange(ref _isImporting, 0);
            }
        }

        private void ArchiveImportedFiles()
        {
            // Without archiving no file is opened: a file held alone would stop the room writing it.
            if (!ConfigAutoImport.I.EnableArchive)
                return;

            foreach (string file in _importedFiles.Where(x => DateTime.Now - x.Value >= ArchiveMinAge).Select(x => x.Key).ToList())
            {
                // A file changed since its import is imported again before it goes.
                lock (_sync)
                {
                    if (_changedFiles.Contains(file))
                        continue;
                }

                DateTime importedAt = _importedFiles[file];
                _importedFiles.Remove(file);
                if (!File.Exists(file) || File.GetLastWriteTime(file) > importedAt)
                    continue;

                FileStream stream;
                try
                {
                    // A file the room still writes can't be opened alone; it stays for later.
                    stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                catch (IOException)
                {
                    _importedFiles[file] = DateTime.Now;
                    continue;
                }

                using (stream)
                    _helper.ArchiveFile(file, stream);
            }
        }

        private void Watch()
        {
            lock (_sync)
            {
                _watchers.ForEach(x => x.Dispose());
                _watchers.Clear();
                foreach (string folder in ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists).Distinct())
                {
                    var watcher = new FileSystemWatcher(folder) { IncludeSubdirectories = true, NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size };
                    watcher.Created += OnFileChanged;
                    watcher.Changed += OnFileChanged;
                    watcher.Renamed += OnFileChanged;
                    watcher.EnableRaisingEvents = true;
                    _watchers.Add(watcher);
                }
            }
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            if (!Providers.HandsFromFiles.HandHistoryFilesHelper.HasHandHistoryFileExtension(e.FullPath) || AutoImportHelper.IsFileContainsTempData(e.FullPath))
                return;

            lock (_sync)
                _changedFiles.Add(e.FullPath);
        }
    }
}
