using ClientServerCommon;
using ZenreVex.Common;

namespace ZenreVex
{
    /// <summary>
    /// Follows the download of an update in the network log: its steps, and the losses of the
    /// connection while it runs.
    /// </summary>
    public class DownloadProgressObserver : ILoadStatusObserver
    {
        public void OnStatusChanged(string status)
        {
            LogSessions.Network.LogMessage("Update: " + status);
        }

        public void OnConnectionLost()
        {
            LogSessions.Network.LogWarning("Update: connection to the server lost");
        }

        public void OnReconnected()
        {
            LogSessions.Network.LogMessage("Update: reconnected to the server");
        }
    }
}
