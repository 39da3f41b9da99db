using System;
using Npgsql;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    /// <summary>
    /// The other trackers whose databases hands can be imported from, told by their tables:
    /// PokerTracker 4 keeps cash and tournament hands apart (cash_hand_histories with
    /// cash_hand_summary, tourney_hand_histories with tourney_hand_summary, by id_hand, the text
    /// in history, the date in date_played); Holdem Manager keeps them in handhistories
    /// (handhistory_id, handhistory, handtimestamp).
    /// </summary>
    public static class SideTrackersHelper
    {
        public const string PokerTracker4 = "PokerTracker 4";
        public const string HoldemManager = "Holdem Manager";

        /// <summary>
        /// Throws InvalidOperationException for a database of no known tracker.
        /// </summary>
        public static ISideTrackerDbService GetSideTrackerService(ServerConnection serverConnection, string databaseName)
        {
            return FindSideTrackerService(serverConnection, databaseName)
                   ?? throw new InvalidOperationException($"The database {databaseName} is not a database of {PokerTracker4} or {HoldemManager}.");
        }

        /// <summary>
        /// Null for a database of no known tracker.
        /// </summary>
        public static ISideTrackerDbService FindSideTrackerService(ServerConnection serverConnection, string databaseName)
        {
            using (NpgsqlConnection connection = ConnectionProvider.OpenConnection(serverConnection, databaseName))
            {
                if (HasTable(connection, "cash_hand_histories") && HasTable(connection, "tourney_hand_histories"))
                {
                    return new SideTrackerDbService(PokerTracker4, serverConnection, databaseName,
                        new SideTrackerDbService.HandsTable { Table = "cash_hand_histories", IdColumn = "id_hand", TextColumn = "history", DateTable = "cash_hand_summary", DateColumn = "date_played" },
                        new SideTrackerDbService.HandsTable { Table = "tourney_hand_histories", IdColumn = "id_hand", TextColumn = "history", DateTable = "tourney_hand_summary", DateColumn = "date_played" });
                }

                if (HasTable(connection, "handhistories"))
                {
                    return new SideTrackerDbService(HoldemManager, serverConnection, databaseName,
                        new SideTrackerDbService.HandsTable { Table = "handhistories", IdColumn = "handhistory_id", TextColumn = "handhistory", DateColumn = "handtimestamp" });
                }
            }

            return null;
        }

        public static string GetSideTracker(ISideTrackerDbService service)
        {
            return service?.TrackerName;
        }

        private static bool HasTable(NpgsqlConnection connection, string table)
        {
            return connection.ExecuteScalar("select to_regclass(@table)::text", new NpgsqlParameter("table", table)) is string;
        }
    }
}
