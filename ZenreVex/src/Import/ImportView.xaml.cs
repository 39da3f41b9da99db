/*
 * Sets the import screen's button and label texts from the MainWindow resource strings. It then
 * creates the ImportViewModel, hooks each of its start events to a telemetry event, and makes it
 * the DataContext.
 */
using System.Windows.Controls;
using ZenreVex.Telemetry;

namespace ZenreVex.Import
{
    /// <summary>
    /// The import screen over its ImportViewModel. The first import into an empty database and
    /// the builds are told to telemetry once each.
    /// </summary>
    public partial class ImportView : UserControl
    {
        public ImportView()
        {
            // This creates the named buttons and text blocks that the following lines fill.
            InitializeComponent();
            ImportFromFolderButton.Content = Properties.MainWindow.ImportFromFolder;
            ImportFromFilesButton.Content = Properties.MainWindow.ImportFromFiles;
            ImportFromDatabaseButton.Content = Properties.MainWindow.ImportFromTrackerDatabase;
            BuildStatsButton.Content = Properties.MainWindow.BuildStats;
            ClearStatsButton.Content = Properties.MainWindow.ClearStats;
            StopButton.Content = Properties.MainWindow.Stop;
            ImportPeriodText.Text = Properties.MainWindow.ImportPeriod;

            var viewModel = new ImportViewModel();
            // Light imports into an empty database and into a filled one, and builds after or
            // without a light import, are four separate events, each with its own name.
            viewModel.FirstLightImportStarted += () => Telemetric.TrackEventOnce("First light import started");
            viewModel.NotFirstLightImportStarted += () => Telemetric.TrackEventOnce("Light import into a filled database started");
            viewModel.BuildStatsAfterLightImportStarted += () => Telemetric.TrackEventOnce("Build stats after light import started");
            viewModel.BuildStatsWithoutLightImportStarted += () => Telemetric.TrackEventOnce("Build stats without light import started");
            DataContext = viewModel;
        }
    }
}
