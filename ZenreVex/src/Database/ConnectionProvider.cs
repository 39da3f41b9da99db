using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Opens connections: to the program's database, as IConnectionProvider names it (set once at
    /// start-up), or to any database of a given server.
    /// </summary>
    public static class ConnectionProvider
    {
        /// <summary>
        /// The database every query without an explicit connection goes to.
        /// </summary>
        public static IConnectionProvider IConnectionProvider { get; set; }

        /// <summary>
        /// The server's own database, for work on a server rather than on one database
        /// (listing, creating and dropping databases).
        /// </summary>
        public const string MaintenanceDatabase = "postgres";

        public static string GetConnectionString(ServerConnection serverConnection, string databaseName)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = serverConnection.Host,
                Username = serverConnection.User,
                Database = databaseName
            };

            // Port 0 (never set) leaves the server's default port.
            if (serverConnection.Port > 0)
                builder.Port = serverConnection.Port;

            if (!string.IsNullOrEmpty(serverConnection.Password))
                builder.Password = serverConnection.Password;

            return builder.ConnectionString;
        }

        public static NpgsqlConnection OpenConnection(ServerConnection serverConnection, string databaseName)
        {
            var connection = new NpgsqlConnection(GetConnectionString(serverConnection, databaseName));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// An open connection to the program's database; the caller disposes it.
        /// </summary>
        public static NpgsqlConnection OpenConnection()
        {
            return OpenConnection(IConnectionProvider.ServerConnection, IConnectionProvider.DatabaseName);
        }
    }
}
