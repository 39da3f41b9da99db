using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    public partial class ReportFilterStateViewModel
    {
        /// <summary>
        /// The popup starts from the state saved by the last run: its active filter file when it
        /// can still be read, else its custom filter, else a filter that hits all hands. The saved
        /// state is the one handed to the observer at every change.
        /// </summary>
        public ReportFilterStateViewModel(IReportFiltersStateChangedObserver reportFilterObserver, ReportFiltersStateInfo savedState = null)
        {
            this.reportFilterObserver = reportFilterObserver;
            filtersState = savedState;

            var saveLoad = new ReportFilterSaveLoad();
            FilterCells = new ObservableCollection<ReportFilterCellViewModel>();
            RemoveFilterCellCommand = new RelayCommand<ReportFilterCellViewModel>(cellRemoved);

            FileDialog = new ReportFilterFileDialogViewModel(saveLoad, this, Workflow.Get<IFileDialogs>() ?? new FileDialogs());
            FileDialog.FiltersLoaded += onFiltersLoaded;
            FileDialog.FilterFileSaved += onFilterFileSaved;
            FileDialog.FilterFileDoubleClicked += onFilterFileDoubleClicked;
            FileDialog.FilterFileChanged += onFilterFileChanged;

            var lastFiles = (savedState?.LastFiltersFiles ?? new List<string>())
                .Where(File.Exists)
                .Select(saveLoad.Load)
                .Where(x => x != null)
                .ToList();
            LastFiltersDialog = new ReportLastFiltersDialogViewModel(lastFiles);

            updateFilterModel(null);

            var activeFile = savedState?.ActiveFilterFile != null ? saveLoad.Load(savedState.ActiveFilterFile) : null;
            if (activeFile != null)
            {
                applyFilter(activeFile, true);
            }
            else if (savedState?.CustomFilter != null)
            {
                setDefaultModel(savedState.CustomFilter);
            }
        }
    }
}
