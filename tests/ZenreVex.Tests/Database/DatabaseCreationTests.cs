/*
 * Runs the database creation and upgrade paths against a throwaway PostgreSQL database from
 * TestDatabase. The tests cover: creating a database that is absent, treating a database as built
 * only when its version entry exists, raising a stored older version to the current one, and
 * filling in missing key_value entries. DatabaseService works on the database that TestDatabase
 * opens, so these tests run in the Database collection and never in parallel.
 */
using System.Threading.Tasks;
using Npgsql;
using Xunit;
using ZenreVex.Database;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class DatabaseCreationTests
    {
        [Fact]
        public async Task AbsentDatabaseIsCreatedWithItsSchemaAndFirstEntries()
        {
            // CreateBuilt makes the database and builds it, and disposing it ends its use.
            using (var database = TestDatabase.CreateBuilt())
            {
                Assert.True(PgDatabaseHelper.DatabaseExists(database.DatabaseName, database.ServerConnection));
                Assert.True(DatabaseService.IsBuilt(database.ServerConnection, database.DatabaseName));
                Assert.Equal("20160521", DatabaseService.GetValue(DatabaseService.DbVersionKey));
                // A new database starts at import number 1 and with no hands.
                Assert.Equal(1, DatabaseService.GetIntValue(DatabaseService.ImportNumberKey));
                Assert.Equal(0, DatabaseService.GetHandsCount());
                Assert.True(DatabaseService.IsHandHistoryConstistent);

                // A second start finds the database and leaves it as it is.
                DatabaseService.SetValue("hh_count", "7");
                // The count of 7 survives the call, so an existing database is neither rebuilt nor
                // reset.
                await DatabaseLoader.CreateDatabaseIfNotExists(database.DatabaseName, database.ServerConnection, null);
                Assert.Equal(7, DatabaseService.GetHandsCount());
            }
        }

        [Fact]
        public async Task BundledDatabaseThatExistsButIsNotBuiltIsDroppedAndMadeAnew()
        {
            var server = TestDatabase.GetServer();
            var name = TestDatabase.NewName();
            // The empty database is created from the maintenance database, because a database
            // cannot be created from within itself. The name is quoted because it is generated.
            using (var connection = ConnectionProvider.OpenConnection(server, ConnectionProvider.MaintenanceDatabase))
                connection.ExecuteNonQuery($"CREATE DATABASE {PgDatabaseHelper.QuoteIdentifier(name)}");

            try
            {
                // The start-up check for the bundled server.
                Assert.True(PgDatabaseHelper.DatabaseExists(name, server) && !DatabaseService.IsBuilt(server, name));
                // This is the bundled server's reaction to a database that exists but is not
                // built: drop it, then create it again.
                PgDatabaseHelper.DropDatabase(server, name);
                Assert.False(PgDatabaseHelper.DatabaseExists(name, server));

                await DatabaseLoader.CreateDatabaseIfNotExists(name, server, null);
                Assert.True(DatabaseService.IsBuilt(server, name));
            }
            finally
            {
                // The database is dropped again whatever happened, so test databases do not pile
                // up on the server.
                PgDatabaseHelper.DropDatabase(server, name);
            }
        }

        [Fact]
        public void DatabaseWithTablesButNoVersionIsNotBuilt()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                // Removing only the version entry is enough for IsBuilt to report false while
                // every table is still there.
                database.Execute("delete from key_value where key = @key", new NpgsqlParameter("key", DatabaseService.DbVersionKey));

                Assert.False(DatabaseService.IsBuilt(database.ServerConnection, database.DatabaseName));
            }
        }

        [Fact]
        public void OlderDatabaseIsUpgradedAndItsVersionRecorded()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                database.Execute("alter table player_pdi drop column winnings_summary");
                // Lowering the stored version is what makes UpdateDatabase run the upgrade that
                // adds the dropped column back.
                DatabaseService.SetValue(DatabaseService.DbVersionKey, "20150101");

                DatabaseService.UpdateDatabase();

                // After upgrading, the stored version is the current one, so the same upgrade will
                // not run a second time.
                Assert.Equal(DatabaseService.CurrentDbVersion, DatabaseService.GetIntValue(DatabaseService.DbVersionKey));
                Assert.Equal("bytea", ColumnType(database, "player_pdi", "winnings_summary"));
            }
        }

        [Fact]
        public void CurrentDatabaseIsLeftAsItIs()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                database.Execute("alter table player_pdi drop column winnings_summary");

                // The stored version is already current, so no upgrade runs and the dropped column
                // stays missing. The upgrade is driven by the version entry, not by the shape of
                // the schema.
                DatabaseService.UpdateDatabase();

                Assert.Null(ColumnType(database, "player_pdi", "winnings_summary"));
            }
        }

        [Fact]
        public void MissingKeyValueEntriesAreFilledInAndPresentOnesKept()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                database.Execute("delete from key_value where key = 'max_date_played'");
                DatabaseService.SetValue("hh_count", "12");

                // Update writes an empty value for the missing key and leaves the existing
                // hh_count of 12 as it is.
                UpdateDbHelper.Update();

                Assert.Equal("", DatabaseService.GetValue("max_date_played"));
                Assert.Equal(12, DatabaseService.GetHandsCount());
            }
        }

        private static string ColumnType(TestDatabase database, string table, string column)
        {
            // This returns the column's data type, or null when information_schema has no matching
            // column. The filter uses only the table and column names.
            return (string)"select data_type from information_schema.columns where table_name = @table and column_name = @column".ExecuteScalar(
                new NpgsqlParameter("table", table), new NpgsqlParameter("column", column));
        }
    }
}
