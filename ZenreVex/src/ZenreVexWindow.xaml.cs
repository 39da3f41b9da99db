using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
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

        /// <summary>
        /// Opens the hero's reports: the hands of his name in each room, taken together.
        /// </summary>
        private void OnReports(object sender, RoutedEventArgs e)
        {
            var psd = new PlayerStatisticsData();
            var heroes = new List<NicknameRoom>();
            foreach (KeyValuePair<Rooms, string> hero in ConfigHeronames.I.Heronames)
            {
                heroes.Add(hero.Value.ToNicknameRoom(hero.Key));
                PlayerStatisticsData heroPsd = Workflow.Get<PsdCache>().GetPsd(heroes.Last());
                if (heroPsd != null)
                    psd.AddData(heroPsd, true);
            }

            new ReportsWindow(new ReportsViewModel(psd, ReportFiltersStateInfo.I, new MultiplePlayerProvider(heroes))) { Owner = this }.Show();
        }
    }
}
