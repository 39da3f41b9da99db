/*
 * Counts the files, hands and summaries as the import stores them. The counters are raised with
 * Interlocked, so several importing threads may report at once, and Progress and ProgressDetails
 * are read from them.
 */
using System.Threading;
using ZenreVex.Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// The progress of storing hand histories: files read of those to read, hands and summaries
    /// stored.
    /// </summary>
    public class LightImportObserver : ProgressObserver
    {
        private int _filesImported;
        private int _handsImported;
        private int _summariesImported;

        public LightImportObserver(int filesToImportCount)
        {
            FilesToImportCount = filesToImportCount;
        }

        public int FilesToImportCount { get; set; }

        public int FilesImported => _filesImported;

        public int HandsImported => _handsImported;

        public int SummariesImported => _summariesImported;

        /// <summary>
        /// The value is capped at 1, and it is 0 when there is nothing to import. Example: 3 of 4
        /// files gives 0.75, and 5 of 4 gives 1.
        /// </summary>
        public override double Progress => FilesToImportCount > 0 ? System.Math.Min(1, (double)FilesImported / FilesToImportCount) : 0;

        /// <summary>
        /// The summaries part is added only when at least one summary was stored.
        /// </summary>
        public override string ProgressDetails =>
            $"{FilesImported}/{FilesToImportCount} files, {HandsImported} {Properties.MainWindow.Hands}" + (SummariesImported > 0 ? $", {SummariesImported} summaries" : string.Empty);

        public void OnFileImported()
        {
            Interlocked.Increment(ref _filesImported);
        }

        public void OnHandImported()
        {
            Interlocked.Increment(ref _handsImported);
        }

        public void OnSummaryImported()
        {
            Interlocked.Increment(ref _summariesImported);
        }
    }
}
