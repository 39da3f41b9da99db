namespace ZenreVex.DataView
{
    /// <summary>
    /// Gives the report filter applied now, null when none narrows the hands.
    /// </summary>
    public interface IActiveReportFilterProvider
    {
        ReportFilter ActiveFilter { get; }

        string ActiveFilterFilePath { get; }
    }
}
