using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.RangeResearch;
using ZenreVex.Telemetry;

namespace ZenreVex
{
    /// <summary>
    /// The main window, shown once the program has loaded.
    /// </summary>
    public partial class ZenreVexWindow : Window
    {
        public ZenreVexWindow()
        {
            InitializeComponent();
            SettingsItem.Header = ZenreVex.Properties.Common.SettingsWraped;
            RangeResearchItem.Header = Properties.RangeResearch.RangeResearchTitle;
            ImportTab.Header = Properties.MainWindow.Import;
            ImportTab.Content = new ImportView();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Telemetric.TrackEvent(TeleEvents.MainWindowLoaded, TeleMetrics.ApplicationLoadingTimeSec, Loader.LoadingClock.Elapsed.TotalSeconds);
            // Hands are auto-imported while the program runs, from when it has loaded.
            Workflow.Get<AutoImportWorker>().Start();
        }

        /// <summary>
        /// Opens the settings window over the main window.
        /// </summary>
        private void OnSettings(object sender, RoutedEventArgs e)
        {
            new ConfigWindow { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Opens the range research window beside the main window.
        /// </summary>
        private void OnRangeResearch(object sender, RoutedEventArgs e)
        {
            new RangeResearchWindow { Owner = this }.Show();
        }
    }
}
