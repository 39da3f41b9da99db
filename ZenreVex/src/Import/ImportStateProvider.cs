using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// Whether a manual import or build runs; the auto import waits meanwhile. When one ends, the
    /// players' statistics it rewrote are dropped from the cache if the cache asks for it.
    /// </summary>
    public class ImportStateProvider
    {
        public ImportStateProvider()
        {
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(_ => IsManualImportRunning = true);
            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(_ =>
            {
                IsManualImportRunning = false;
                PsdCache psdCache = Workflow.Get<PsdCache>();
                if (psdCache != null && psdCache.ClearOnManualImportStopped)
                    psdCache.Clear();
            });
        }

        public bool IsManualImportRunning { get; private set; }
    }
}
