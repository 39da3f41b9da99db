using System.Windows;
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
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Telemetric.TrackEvent(TeleEvents.MainWindowLoaded, TeleMetrics.ApplicationLoadingTimeSec, Loader.LoadingClock.Elapsed.TotalSeconds);
        }
    }
}
