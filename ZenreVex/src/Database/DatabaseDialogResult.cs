namespace ZenreVex.Database
{
    /// <summary>
    /// The server and database chosen in a database dialog.
    /// </summary>
    public class DatabaseDialogResult
    {
        public ServerConnection ServerConnection { get; set; }

        public string DatabaseName { get; set; }
    }
}
