using System.Windows;
using ClientServerCommon;
using ZenreVex.Properties;

namespace ZenreVex
{
    /// <summary>
    /// Shown while the program loads: what the loading does now, and whether the server is out of
    /// reach. The loading may report from any thread.
    /// </summary>
    public partial class LoadingWindow : Window, ILoadStatusObserver
    {
        public LoadingWindow()
        {
            InitializeComponent();
            ConnectionLostText.Text = MainWindow.ConnectionLost;
        }

        public void OnStatusChanged(string status)
        {
            Dispatcher.Invoke(() => StatusText.Text = status);
        }

        public void OnConnectionLost()
        {
            Dispatcher.Invoke(() => ConnectionLostText.Visibility = Visibility.Visible);
        }

        public void OnReconnected()
        {
            Dispatcher.Invoke(() => ConnectionLostText.Visibility = Visibility.Collapsed);
        }
    }
}
