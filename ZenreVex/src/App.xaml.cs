using System;
using System.Windows;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;

namespace ZenreVex
{
    /// <summary>
    /// The program's start: the common services, then the loading window while Loader connects
    /// the database and the server and checks the version and the licence, then the main window.
    /// The program ends when the loading fails or the main window closes.
    /// </summary>
    public partial class App : Application
    {
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            new CommonModule().Initialize();

            var loadingWindow = new LoadingWindow();
            loadingWindow.Show();

            bool isLoaded;
            try
            {
                isLoaded = await Loader.LoadAsync(loadingWindow);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.GetBaseException().Message, loadingWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                LogSessions.Main.LogException("Loading failed", exception);
                isLoaded = false;
            }

            if (!isLoaded)
            {
                ApplicationHelper.ShutDown();
                return;
            }

            MainWindow = new ZenreVexWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
            loadingWindow.Close();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ApplicationHelper.IsShuttingDown = true;
            Workflow.EventAggregator.GetEvent<ApplicationClosing>().Publish(null);
            base.OnExit(e);
        }
    }
}
