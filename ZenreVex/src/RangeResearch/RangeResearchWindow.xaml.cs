/*
 * Sets up the range research window's texts and hosts one report view whose DataContext follows
 * the selected report.
 */
using System.Windows;
using System.Windows.Data;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The range research window, opened from the main window's menu.
    /// </summary>
    public partial class RangeResearchWindow : Window
    {
        public RangeResearchWindow()
        {
            InitializeComponent();
            Title = Properties.RangeResearch.RangeResearchTitle;
            NewReportButton.Content = Properties.RangeResearch.NewReport;
            DeleteButton.Content = Properties.RangeResearch.Delete;

            var report = new RangeReportView();
            // The binding path is resolved against the window's DataContext, which the report view
            // inherits. Because of that, setting the DataContext afterwards still works, and the
            // view switches whenever Report changes.
            report.SetBinding(DataContextProperty, new Binding(nameof(RangeResearchViewModel.Report)));
            ReportPlace.Content = report;

            DataContext = new RangeResearchViewModel();
        }
    }
}
