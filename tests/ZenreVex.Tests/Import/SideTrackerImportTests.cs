/*
 * Builds two throwaway databases on the test server with the tables and columns each tracker kind
 * exposes, fills them with hand histories, and checks three things. The side-tracker services must
 * detect each database's kind, import hands from a start date without duplicates, and report only
 * hands added since their last look. Databases are created through the maintenance database,
 * because PostgreSQL creates a database from a connection to another one. They are dropped in a
 * finally block, so a failed assertion leaves none behind.
 */
using System;
using System.Linq;
using System.Threading;
using Npgsql;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Tests.Database;

namespace ZenreVex.Tests.Import
{
    /// <summary>
    /// Hands imported from another tracker's database on the same server, made by the
    /// test with the tables and columns the import reads.
    /// </summary>
    [Collection("Database")]
    public class SideTrackerImportTests
    {
        private static string CreateDatabase(ServerConnection server, string tables)
        {
            string name = TestDatabase.NewName();
            using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(server, ConnectionProvider.MaintenanceDatabase))
                connection.ExecuteNonQuery($"create database {name}");
            using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(server, name))
                connection.ExecuteNonQuery(tables);
            return name;
        }

        private static void Execute(ServerConnection server, string database, string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(server, database))
                connection.ExecuteNonQuery(sql, parameters);
        }

        [Fact]
        public void HandsOfPokerTrackerAndHoldemManagerDatabasesAreImported()
        {
            using (var env = new ImportEnvironment())
            {
                ServerConnection server = env.Database.ServerConnection;
                // The pt4 database keeps history text and play dates in separate tables joined by
                // id_hand, for cash and tournament alike, while hm keeps text and timestamp in one
                // table.
                string pt4 = CreateDatabase(server, "create table cash_hand_histories (id_hand integer, history text); create table cash_hand_summary (id_hand integer, date_played timestamp);" +
                                                    "create table tourney_hand_histories (id_hand integer, history text); create table tourney_hand_summary (id_hand integer, date_played timestamp);");
                string hm = CreateDatabase(server, "create table handhistories (handhistory_id integer, handhistory text, handtimestamp timestamp);");
                try
                {
                    // Ids restart at 1 in each table, so cash hand 1 and tournament hand 1 are
                    // different hands (901 and 903).
                    Execute(server, pt4, "insert into cash_hand_histories values (1, @a), (2, @b); insert into cash_hand_summary values (1, '2020-01-15'), (2, '2020-01-16');" +
                                         "insert into tourney_hand_histories values (1, @c); insert into tourney_hand_summary values (1, '2020-01-15');",
                        new NpgsqlParameter("a", HandHistories.PokerStars(901)), new NpgsqlParameter("b", HandHistories.PokerStarsWalk(902)), new NpgsqlParameter("c", HandHistories.PokerStars(903, "556")));
                    Execute(server, hm, "insert into handhistories values (1, @a, '2019-01-01'), (2, @b, '2020-02-01')",
                        new NpgsqlParameter("a", HandHistories.Party(904)), new NpgsqlParameter("b", HandHistories.Pacific(905)));

                    ISideTrackerDbService pokerTracker = SideTrackersHelper.GetSideTrackerService(server, pt4);
                    ISideTrackerDbService holdemManager = SideTrackersHelper.GetSideTrackerService(server, hm);
                    // The two databases differ only in their tables, and each service is
                    // recognised as its own tracker kind.
                    Assert.Equal((SideTrackersHelper.PokerTracker4, SideTrackersHelper.HoldemManager), (SideTrackersHelper.GetSideTracker(pokerTracker), SideTrackersHelper.GetSideTracker(holdemManager)));
                    Assert.True(new DatabaseFilterImport().IsAccepted(server, hm));
                    // The program's own database is not accepted as an import source.
                    Assert.False(new DatabaseFilterImport().IsAccepted(server, env.Database.DatabaseName));

                    ImportHelper.ImportLightFromHh(pokerTracker.GetAllHands(DateTime.MinValue), CancellationToken.None, null, DateTime.MinValue);
                    // Only hands dated 2020-01-01 or later are read, so 904, dated 2019, is left
                    // out while 905 is taken.
                    ImportHelper.ImportLightFromHh(holdemManager.GetAllHands(new DateTime(2020, 1, 1)), CancellationToken.None, null, new DateTime(2020, 1, 1));
                    // Importing pt4 a second time must add nothing: the query below expects each
                    // game number once.
                    ImportHelper.ImportLightFromHh(pokerTracker.GetAllHands(DateTime.MinValue), CancellationToken.None, null, DateTime.MinValue);
                    Assert.Equal(new long[] { 901, 902, 903, 905 }, "select gamenumber from handhistory order by gamenumber".ExecuteQuery(dr => dr.GetInt64(0)));

                    // New hands: the first call marks where the database stands.
                    Assert.Empty(holdemManager.GetNewHands());
                    // now() dates the new hand after the mark set by the call above.
                    Execute(server, hm, "insert into handhistories values (3, @a, now())", new NpgsqlParameter("a", HandHistories.Wpn(906)));
                    Assert.Contains("#906", Assert.Single(holdemManager.GetNewHands()));
                    // The previous call moved the mark past 906, so nothing is new any more.
                    Assert.Empty(holdemManager.GetNewHands());
                }
                finally
                {
                    // Both databases are dropped even when an assertion failed inside the try.
                    PgDatabaseHelper.DropDatabase(server, pt4);
                    PgDatabaseHelper.DropDatabase(server, hm);
                }
            }
        }
    }
}
