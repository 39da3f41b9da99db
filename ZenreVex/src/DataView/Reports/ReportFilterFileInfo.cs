using System.IO;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// A report filter together with the file it is saved in.
    /// </summary>
    public class ReportFilterFileInfo
    {
        public ReportFilterFileInfo(ReportFilter reportFilter, string path)
        {
            Filter = reportFilter;
            FileName = path;
        }

        public ReportFilter Filter { get; set; }

        /// <summary>
        /// The full path of the file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The file's name without folder and extension, as the lists show it.
        /// </summary>
        public string Title => Path.GetFileNameWithoutExtension(FileName);
    }
}
