using System;
using Npgsql;
using Xunit;
using ZenreVex.Database;

namespace ZenreVex.Tests.Database
{
    /// <summary>
    /// A database of its own on the test server (ZENREVEX_TEST_PG, an Npgsql connection string
    /// without a database), made the program's database while the test runs and dropped after.
    /// </summary>
    public sealed class TestDatabase : IConnectionProvider, IDisposable
    {
        public ServerConnection ServerConnection { get; }

        public string DatabaseName { get; }

        private TestDatabase(ServerConnection serverConnection, string databaseName)
        {
            ServerConnection = serverConnection;
            DatabaseName = databaseName;
        }

        public static ServerConnection GetServer()
        {
            var connectionString = Environment.GetEnvironmentVariable("ZENREVEX_TEST_PG");
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new InvalidOperationException("Set ZENREVEX_TEST_PG to an Npgsql connection string of a PostgreSQL server (test.sh starts one).");

            var builder = new NpgsqlConnectionStringBuilder(connectionString);
            return new ServerConnection { Host = builder.Host, Port = builder.Port, User = builder.Username, Password = builder.Password };
        }

        public static string NewName()
        {
            return "zx_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// A new database built as the program builds its own, set as the program's database.
        /// </summary>
        public static TestDatabase CreateBuilt()
        {
            var database = new TestDatabase(GetServer(), NewName());
            DatabaseLoader.CreateDatabaseIfNotExists(database.DatabaseName, database.ServerConnection, null).GetAwaiter().GetResult();
            ConnectionProvider.IConnectionProvider = database;
            return database;
        }

        public void Execute(string sql, params NpgsqlParameter[] parameters)
        {
            sql.ExecuteNonQuery(parameters);
        }

        public void Dispose()
        {
            PgDatabaseHelper.DropDatabase(ServerConnection, DatabaseName);
        }
    }

    /// <summary>
    /// The database tests share the program's one connection setting, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }
}
