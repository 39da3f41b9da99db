/*
 * Keeps the window's report list in step with the stored reports. Selecting a report wraps it in a
 * fresh RangeReportViewModel, and this class listens to that view model. When the popup profile
 * changes it saves the profile choice to the settings, and when the name changes it saves the
 * report. The new and delete commands update the repository, the list and the selection together.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The range research window: the user's reports, one of them open in a RangeReportViewModel.
    /// A new report starts with the game type listed first and the popup profile the reports were
    /// last shown with.
    /// </summary>
    public class RangeResearchViewModel : ObservableObject
    {
        /// <summary>
        /// The repository is fetched from Workflow when the view model is created.
        /// </summary>
        private readonly Repository<RangeReport> _repository = Workflow.Get<Repository<RangeReport>>();
        private RangeReport _selectedReport;
        private RangeReportViewModel _report;

        public RangeResearchViewModel()
        {
            // The list is a copy of the stored reports, so NewReport and DeleteReport change both
            // explicitly.
            Reports = new ObservableCollection<RangeReport>(_repository.ListObjects);
            SelectedReport = Reports.FirstOrDefault();
        }

        public ObservableCollection<RangeReport> Reports { get; }

        public RangeReport SelectedReport
        {
            get => _selectedReport;
            set
            {
                _selectedReport = value;
                RaisePropertyChanged(nameof(SelectedReport));
                // Every assignment builds a new view model, even for the report already selected,
                // and null leaves no report open.
                Report = value != null ? new RangeReportViewModel(value) : null;
            }
        }

        public RangeReportViewModel Report
        {
            get => _report;
            private set
            {
                // Only the report shown is listened to, so the old view model's changes stop
                // reaching the handler.
                if (_report != null)
                    _report.PropertyChanged -= Report_PropertyChanged;
                _report = value;
                if (_report != null)
                    _report.PropertyChanged += Report_PropertyChanged;
                RaisePropertyChanged(nameof(Report));
            }
        }

        /// <summary>
        /// Each read creates a new command object.
        /// </summary>
        public ICommand NewReportCommand => new RelayCommand(NewReport);

        /// <summary>
        /// The command is disabled while nothing is selected, so DeleteReport can assume a
        /// selection.
        /// </summary>
        public ICommand DeleteReportCommand => new RelayCommand(DeleteReport, () => SelectedReport != null);

        private void NewReport()
        {
            // If no game types are configured, the game type id becomes 0.
            var report = new RangeReport
            {
                Id = IdHelper.GenerateUniqueId(),
                Name = Properties.RangeResearch.NewReport,
                GameTypeOptionId = ConfigGameTypes.I.GameTypes.FirstOrDefault()?.Id ?? 0,
                PopupProfileId = ConfigRangeResearch.I.ReportPopupProfileId,
                Expression = new StatisticalExpression()
            };
            // The report is saved before it is listed, so the selection never shows an unsaved
            // report.
            report.SaveEntity();
            Reports.Add(report);
            SelectedReport = report;
        }

        /// <summary>
        /// Deletes the report with its stored result.
        /// </summary>
        private void DeleteReport()
        {
            RangeReport report = SelectedReport;
            _repository.RemoveAndDeleteObject(report);
            // The report's stored result is removed by its id through the database service.
            Workflow.Get<IRangeResearchDbService>().DeleteReport(report.Id);
            Reports.Remove(report);
            // The selection moves to the first remaining report, or to null when none is left.
            SelectedReport = Reports.FirstOrDefault();
        }

        private void Report_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A profile reset to null is not saved, so new reports keep the last profile actually
            // chosen.
            if (e.PropertyName == nameof(RangeReportViewModel.PopupProfile) && Report.PopupProfile != null)
            {
                ConfigRangeResearch.I.ReportPopupProfileId = Report.PopupProfile.Id;
                ConfigRangeResearch.I.Save();
            }
            else if (e.PropertyName == nameof(RangeReportViewModel.Name))
            {
                // A rename is saved at once.
                Report.SaveReport();
            }
        }
    }
}
