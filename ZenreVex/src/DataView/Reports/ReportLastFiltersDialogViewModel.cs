using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// The recently used report filter files, most recent first, with the active one marked.
    /// </summary>
    public class ReportLastFiltersDialogViewModel : ObservableObject
    {
        /// <summary>How many recent files the list keeps.</summary>
        public const int MaxCount = 10;

        public ReportLastFiltersDialogViewModel(IEnumerable<ReportFilterFileInfo> lastFilters)
        {
            LastFilters = new ObservableCollection<ReportLastFilterItemViewModel>(
                (lastFilters ?? Enumerable.Empty<ReportFilterFileInfo>()).Take(MaxCount).Select(x => new ReportLastFilterItemViewModel(x)));
        }

        public ObservableCollection<ReportLastFilterItemViewModel> LastFilters { get; }

        /// <summary>
        /// Marks the file as active and moves it to the top; null (a custom filter) leaves none
        /// marked.
        /// </summary>
        public void HandleActiveFilterSwitched(ReportFilterFileInfo file)
        {
            foreach (var item in LastFilters)
                item.IsActive = false;

            if (file == null)
                return;

            var existing = LastFilters.FirstOrDefault(x => x.Model.FileName == file.FileName);
            if (existing != null)
                LastFilters.Remove(existing);

            LastFilters.Insert(0, new ReportLastFilterItemViewModel(file) { IsActive = true });
            while (LastFilters.Count > MaxCount)
                LastFilters.RemoveAt(LastFilters.Count - 1);
        }

        /// <summary>
        /// A file was saved under a new name: the entry of its previous path takes the new file.
        /// </summary>
        public void HandleFilterFileNameChanged(ReportFilterFileInfo file, string previousPath)
        {
            var index = LastFilters.IndexOf(LastFilters.FirstOrDefault(x => x.Model.FileName == previousPath));
            if (index < 0)
                return;

            var isActive = LastFilters[index].IsActive;
            LastFilters[index] = new ReportLastFilterItemViewModel(file) { IsActive = isActive };
        }

        /// <summary>
        /// Opened files go to the top of the list, in the order they were opened.
        /// </summary>
        public void HandleFiltersLoaded(List<ReportFilterFileInfo> filters)
        {
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                var existing = LastFilters.FirstOrDefault(x => x.Model.FileName == filters[i].FileName);
                if (existing != null)
                    LastFilters.Remove(existing);
                LastFilters.Insert(0, new ReportLastFilterItemViewModel(filters[i]));
            }

            while (LastFilters.Count > MaxCount)
                LastFilters.RemoveAt(LastFilters.Count - 1);
        }
    }
}
