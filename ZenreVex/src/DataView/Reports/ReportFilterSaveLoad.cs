#region Usings

using System;
using System.IO;
using Common;

#endregion

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// Class to save and load report filters
    /// </summary>
    public class ReportFilterSaveLoad : IReportFilterSaveLoad
    {
        /// <summary>
        /// Save filter in a file with protobuf
        /// </summary>
        /// <exception cref="ArgumentException">
        /// ReportFilterFileInfo should have FileName until it can be saved
        /// </exception>
        public void Save(ReportFilterFileInfo filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Empty and whitespace-only names are rejected as well as null, because the name is
            // the path the filter is written to.
            if (string.IsNullOrWhiteSpace(filter.FileName))
            {
                throw new ArgumentException("ReportFilterFileInfo should have FileName until it can be saved");
            }

            // The target folder is created before writing, so saving into a folder that does not
            // exist yet does not fail.
            DirectoryHelper.CreateIfNotExists(DirectoryHelper.GetDirectoryAbsolutePath(filter.FileName));

            SaveLoadObjectProto saveLoadObjectProto = new SaveLoadObjectProto();
            saveLoadObjectProto.TrySaveObject(filter.FileName, filter.Filter);
        }

        /// <summary>
        /// Load filter from a file with protobuf
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns>Filter from file</returns>
        public ReportFilterFileInfo Load(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // A missing file gives null instead of an exception, so callers must check the result.
            if (!File.Exists(path))
            {
                return null;
            }

            SaveLoadObjectProto saveLoadObjectProto = new SaveLoadObjectProto();
            ReportFilter reportFilter = saveLoadObjectProto.TryLoadObject<ReportFilter>(path);
            // A file that cannot be read also gives null, the same as a missing file.
            if (reportFilter == null)
            {
                return null;
            }

            return new ReportFilterFileInfo(reportFilter, path);
        }
    }
}
