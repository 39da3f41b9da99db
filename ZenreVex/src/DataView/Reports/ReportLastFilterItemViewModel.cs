/*
 * Wraps one saved filter file for the recent-files list; its title comes from the file name, and
 * the list's view model sets IsActive when that file becomes the active filter.
 */
using Common;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// One entry of the recent report filter files.
    /// </summary>
    public class ReportLastFilterItemViewModel : ObservableObject
    {
        private bool isActive;

        public ReportLastFilterItemViewModel(ReportFilterFileInfo model)
        {
            Model = model;
        }

        public ReportFilterFileInfo Model { get; }

        public string Title => Model.Title;

        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }
    }
}
