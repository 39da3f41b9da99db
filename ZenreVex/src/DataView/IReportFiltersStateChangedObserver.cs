using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Told when the applied report filter changes, so the reports are built again.
    /// </summary>
    public interface IReportFiltersStateChangedObserver
    {
        /// <param name="state">The applied filter and the filter files now in use.</param>
        /// <param name="toRefreshReports">Whether the reports have to be built again.</param>
        void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool toRefreshReports);
    }
}
