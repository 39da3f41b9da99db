using System;
using System.Threading.Tasks;
using ClientServerCommon;
using Npgsql;
using ZenreVex.Common;
using ZenreVex.Database.Queries;

namespace ZenreVex.Database
{
    /// <summary>
    /// Start-up of the database: the server brought up and reached, the program's database made
    /// when absent.
    /// </summary>
    public static class DatabaseLoader
    {
        /// <summary>
        /// How many times, a second apart, the server is tried before start-up gives up.
        /// </summary>
        private const int ConnectAttempts = 30;

        /// <summary>
        /// Starts the bundled server when it is the one used and nothing runs on its data
        /// directory, then waits until the server in use accepts connections.
        /// </summary>
        public static async Task LoadAsync(ILoadStatusObserver observer)
        {
            var config = ConfigDbServer.I;

            if (!config.IsUsingCustomServer)
            {
                await Task.Run(() =>
                {
                    if (!PgBundledServerHelper.IsServerActive(config.DataDirectory, LogSessions.Database))
                        PgBundledServerHelper.StartServer(config.DataDirectory, config.BundledServerConnection.Port);
                });
            }

            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    await Task.Run(() =>
                    {
                        using (ConnectionProvider.OpenConnection(config.ServerConnection, ConnectionProvider.MaintenanceDatabase))
                        {
                        }
                    });
                    return;
                }
                catch (NpgsqlException e) when (attempt < ConnectAttempts)
                {
                    LogSessions.Database.LogException("Database server not reached", e);
                    observer?.OnStatusChanged("Waiting for database server...");
                    await Task.Delay(1000);
                }
            }
        }

        /// <summary>
        /// Creates the database and builds its schema unless the server has a database of that
        /// name already (whether built or not).
        /// </summary>
        public static async Task CreateDatabaseIfNotExists(string databaseName, ServerConnection serverConnection, ILoadStatusObserver observer)
        {
            if (await Task.Run(() => PgDatabaseHelper.DatabaseExists(databaseName, serverConnection)))
                return;

            observer?.OnStatusChanged("Creating database...");
            await Task.Run(() => CreateDatabase(databaseName, serverConnection));
        }

        /// <summary>
        /// Runs CreateDatabaseQueries in their order. The language step fails as a whole where
        /// plpgsql is built in (PostgreSQL 9.0 on) and is then passed over; the schema and its
        /// first entries go in one transaction, so a database either gets all of them or none.
        /// </summary>
        private static void CreateDatabase(string databaseName, ServerConnection serverConnection)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, ConnectionProvider.MaintenanceDatabase))
                connection.ExecuteNonQuery(CreateDatabaseQueries.CreateDatabase(databaseName));

            using (var connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            {
                try
                {
                    connection.ExecuteNonQuery(CreateDatabaseQueries.CreateLanguage());
                }
                catch (PostgresException e) when (e.SqlState == PostgresErrorCodes.DuplicateObject)
                {
                    // plpgsql is there already.
                }

                using (var transaction = connection.BeginTransaction())
                {
                    connection.ExecuteNonQuery(CreateDatabaseQueries.BuildDatabase());
                    connection.ExecuteNonQuery(CreateDatabaseQueries.PostBuild());
                    transaction.Commit();
                }
            }
        }
    }
}
