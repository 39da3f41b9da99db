namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// A report filter was written to a file: NewPath is where, PreviousPath where the filter's
    /// file was before (null for a filter that had none, equal to NewPath for a save in place).
    /// </summary>
    public class ReportFilterSavedAsEventArgs
    {
        public ReportFilterFileInfo ReportFilterFileInfo { get; set; }

        public string NewPath { get; set; }

        public string PreviousPath { get; set; }
    }
}
