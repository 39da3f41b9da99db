using System.Collections.Generic;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Work on a PostgreSQL server and on the shape of the program's database.
    /// </summary>
    public static class PgDatabaseHelper
    {
        public static bool DatabaseExists(string databaseName, ServerConnection serverConnection)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, ConnectionProvider.MaintenanceDatabase))
            {
                return connection.ExecuteScalar("select 1 from pg_database where datname = @name",
                    new NpgsqlParameter("name", databaseName)) != null;
            }
        }

        /// <summary>
        /// The server's databases in name order, templates left out.
        /// </summary>
        public static List<string> GetDatabaseNames(ServerConnection serverConnection)
        {
            using (var connection = ConnectionProvider.OpenConnection(serverConnection, ConnectionProvider.MaintenanceDatabase))
                return connection.ExecuteQuery("select datname from pg_database where not datistemplate order by datname", dr => dr.GetString(0));
        }

        /// <summary>
        /// Drops the database if it exists. Other sessions on it are ended first, this program's
        /// idle pooled connections included, since PostgreSQL refuses to drop a database in use.
        /// </summary>
        public static void DropDatabase(ServerConnection serverConnection, string databaseName)
        {
            NpgsqlConnection.ClearAllPools();

            using (var connection = ConnectionProvider.OpenConnection(serverConnection, ConnectionProvider.MaintenanceDatabase))
            {
                connection.ExecuteNonQuery("select pg_terminate_backend(pid) from pg_stat_activity where datname = @name and pid <> pg_backend_pid()",
                    new NpgsqlParameter("name", databaseName));
                connection.ExecuteNonQuery($"DROP DATABASE IF EXISTS {QuoteIdentifier(databaseName)}");
            }
        }

        /// <summary>
        /// The version of the program's database server, e.g. "15.8".
        /// </summary>
        public static string GetVersion()
        {
            return (string)"show server_version".ExecuteScalar();
        }

        /// <summary>
        /// Adds the column to a table of the program's database unless the table has it already.
        /// defaultValue is SQL (e.g. "0" or "''"), null for none; a null connection opens one.
        /// </summary>
        public static void AddColumnIfNotExists(string tableName, string columnName, string columnType, string defaultValue, NpgsqlConnection connection)
        {
            if (connection == null)
            {
                using (var ownConnection = ConnectionProvider.OpenConnection())
                    AddColumnIfNotExists(tableName, columnName, columnType, defaultValue, ownConnection);
                return;
            }

            var exists = connection.ExecuteScalar(
                "select 1 from information_schema.columns where table_schema = current_schema() and table_name = @table and column_name = @column",
                new NpgsqlParameter("table", tableName), new NpgsqlParameter("column", columnName)) != null;

            if (exists)
                return;

            var defaultClause = defaultValue == null ? "" : " DEFAULT " + defaultValue;
            connection.ExecuteNonQuery($"ALTER TABLE {QuoteIdentifier(tableName)} ADD COLUMN {QuoteIdentifier(columnName)} {columnType}{defaultClause}");
        }

        /// <summary>
        /// Makes text safe inside a single-quoted SQL literal: each quote is doubled, so O'Neil
        /// becomes O''Neil.
        /// </summary>
        public static string ReplacePgChars(string text)
        {
            return text?.Replace("'", "''");
        }

        /// <summary>
        /// A quoted identifier, as CreateDatabaseQueries writes a database name: a"b gives "a""b".
        /// </summary>
        public static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
