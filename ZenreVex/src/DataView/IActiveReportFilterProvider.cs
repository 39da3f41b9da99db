namespace ZenreVex.DataView
{
    /// <summary>
    /// Gives the report filter to save (the report filter popup's gives the one it shows) and the
    /// path of the filter file applied now.
    /// </summary>
    public interface IActiveReportFilterProvider
    {
        ReportFilter ActiveFilter { get; }

        string ActiveFilterFilePath { get; }
    }
}
