using System.Windows;
using ZenreVex.Config;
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
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Telemetric.TrackEvent(TeleEvents.MainWindowLoaded, TeleMetrics.ApplicationLoadingTimeSec, Loader.LoadingClock.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Opens the settings window over the main window.
        /// </summary>
        private void OnSettings(object sender, RoutedEventArgs e)
        {
            new ConfigWindow { Owner = this }.ShowDialog();
        }
    }
}
