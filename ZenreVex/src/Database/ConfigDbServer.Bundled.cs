namespace ZenreVex.Database
{
    public partial class ConfigDbServer
    {
        /// <summary>
        /// The shipped server listens here, beside a PostgreSQL that may be installed on the
        /// default port 5432.
        /// </summary>
        public const int BundledServerPort = 5433;

        /// <summary>
        /// Every instance, a loaded one included, starts with the bundled server's connection,
        /// which is not saved, and with the bundled database's name until another is saved.
        /// </summary>
        public ConfigDbServer()
        {
            BundledServerConnection = new ServerConnection { Host = "127.0.0.1", Port = BundledServerPort, User = "postgres" };
            BundledServerDatabaseName = "zenrevex";
        }
    }
}
