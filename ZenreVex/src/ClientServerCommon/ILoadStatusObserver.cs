namespace ClientServerCommon
{
    /// <summary>
    /// Follows the program's start: what it is doing now, and when the connection to the server
    /// is lost and found again.
    /// </summary>
    public interface ILoadStatusObserver
    {
        void OnStatusChanged(string status);

        void OnConnectionLost();

        void OnReconnected();
    }
}
