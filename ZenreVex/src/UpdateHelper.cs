using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;

namespace ZenreVex
{
    /// <summary>
    /// Installs the newest version: its installer comes from the update server over the session
    /// already open, is saved to the temporary folder and started, and the program ends so that
    /// the installer can replace it.
    /// </summary>
    public static class UpdateHelper
    {
        public static async Task DownloadAndUpdate(DownloadProgressObserver observer)
        {
            var sender = Workflow.Get<EncryptedMessageSender>();
            var update = await sender.RequestUntilConnectedAsync(new UpdateRequest { CurrentClientVersion = VersionProvider.VersionString }, observer);

            if (update.Installer == null || update.Installer.Length == 0 || string.IsNullOrWhiteSpace(update.FileName))
            {
                observer.OnStatusChanged("The server gave no installer");
                return;
            }

            string installerPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(update.FileName));
            await File.WriteAllBytesAsync(installerPath, update.Installer);
            observer.OnStatusChanged("Installer saved to " + installerPath);

            Process.Start(new ProcessStartInfo(installerPath) { UseShellExecute = true });
            ApplicationHelper.ShutDown();
        }
    }
}
