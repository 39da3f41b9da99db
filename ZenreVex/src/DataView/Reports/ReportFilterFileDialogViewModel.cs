using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// The report filter files: saving the filter the popup shows into its file or under a new
    /// name in the report filters folder (Config\ReportFilter), and opening filter files.
    /// </summary>
    public class ReportFilterFileDialogViewModel : ObservableObject
    {
        private readonly IReportFilterSaveLoad saveLoad;
        private readonly IActiveReportFilterProvider activeFilterProvider;
        private readonly IFileDialogs fileDialogs;
        private string newFileName;

        public ReportFilterFileDialogViewModel(IReportFilterSaveLoad saveLoad, IActiveReportFilterProvider activeFilterProvider, IFileDialogs fileDialogs)
        {
            this.saveLoad = saveLoad;
            this.activeFilterProvider = activeFilterProvider;
            this.fileDialogs = fileDialogs;
        }

        /// <summary>Files were opened; the first one is to be applied.</summary>
        public event Action<List<ReportFilterFileInfo>> FiltersLoaded;

        /// <summary>The filter was written to a file.</summary>
        public event Action<ReportFilterSavedAsEventArgs> FilterFileSaved;

        /// <summary>A file of the list was double-clicked, to be applied.</summary>
        public event Action<ReportFilterFileInfo> FilterFileDoubleClicked;

        /// <summary>The contents of a file changed.</summary>
        public event Action<ReportFilterFileInfo> FilterFileChanged;

        public static string FiltersDirectory => PathsProvider.GetAbsoluteDir<ReportFilter>();

        public static string FilterFileExtension => PathsProvider.GetExtension<ReportFilter>();

        /// <summary>
        /// The name (without folder and extension) the filter is saved under by SaveAs.
        /// </summary>
        public string NewFileName
        {
            get => newFileName;
            set
            {
                newFileName = value;
                RaisePropertyChanged("NewFileName");
            }
        }

        /// <summary>
        /// The filter files of the report filters folder, by name.
        /// </summary>
        public List<ReportFilterFileInfo> Files
        {
            get
            {
                if (!Directory.Exists(FiltersDirectory))
                    return new List<ReportFilterFileInfo>();

                return Directory.GetFiles(FiltersDirectory, "*" + FilterFileExtension)
                    .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
                    .Select(saveLoad.Load)
                    .Where(x => x != null)
                    .ToList();
            }
        }

        public ICommand SaveCommand => new RelayCommand(Save, () => activeFilterProvider.ActiveFilter != null);

        public ICommand SaveAsCommand => new RelayCommand(SaveAs, () => !string.IsNullOrWhiteSpace(NewFileName) && activeFilterProvider.ActiveFilter != null);

        public ICommand OpenCommand => new RelayCommand(Open);

        public ICommand ApplyFileCommand => new RelayCommand<ReportFilterFileInfo>(x => FilterFileDoubleClicked?.Invoke(x));

        /// <summary>
        /// Writes the filter the popup shows into the active file; with no active file it is saved
        /// under NewFileName as by SaveAs.
        /// </summary>
        public void Save()
        {
            var path = activeFilterProvider.ActiveFilterFilePath;
            if (path == null)
            {
                SaveAs();
                return;
            }

            var file = new ReportFilterFileInfo(activeFilterProvider.ActiveFilter.CloneByProto(), path);
            saveLoad.Save(file);
            FilterFileSaved?.Invoke(new ReportFilterSavedAsEventArgs { ReportFilterFileInfo = file, NewPath = path, PreviousPath = path });
            FilterFileChanged?.Invoke(file);
        }

        /// <summary>
        /// Writes the filter the popup shows to a file named NewFileName in the report filters
        /// folder; as after Save, the file saved is the one applied.
        /// </summary>
        public void SaveAs()
        {
            if (string.IsNullOrWhiteSpace(NewFileName) || activeFilterProvider.ActiveFilter == null)
                return;

            var path = Path.Combine(FiltersDirectory, NewFileName.Trim() + FilterFileExtension);
            var file = new ReportFilterFileInfo(activeFilterProvider.ActiveFilter.CloneByProto(), path);
            saveLoad.Save(file);
            FilterFileSaved?.Invoke(new ReportFilterSavedAsEventArgs { ReportFilterFileInfo = file, NewPath = path, PreviousPath = activeFilterProvider.ActiveFilterFilePath });
            FilterFileChanged?.Invoke(file);
            NewFileName = null;
            RaisePropertyChanged("Files");
        }

        /// <summary>
        /// Lets the user choose filter files and loads those that can be read.
        /// </summary>
        public void Open()
        {
            var paths = fileDialogs.ChooseFiles(true, string.Format("Report filters (*{0})|*{0}", FilterFileExtension));
            if (paths == null)
                return;

            var loaded = paths.Select(saveLoad.Load).Where(x => x != null).ToList();
            FiltersLoaded?.Invoke(loaded);
        }
    }
}
