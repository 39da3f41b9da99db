namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// Writes report filters to files and reads them back.
    /// </summary>
    public interface IReportFilterSaveLoad
    {
        void Save(ReportFilterFileInfo filter);

        ReportFilterFileInfo Load(string path);
    }
}
