namespace ZenreVex.DataView
{
    /// <summary>
    /// Told each time the hand filter's editor publishes an edited filter.
    /// </summary>
    public interface IReportHandDataFilterChangedObserver
    {
        void OnReportHandDataFilterChanged(ReportHandDataFilter model);
    }
}
