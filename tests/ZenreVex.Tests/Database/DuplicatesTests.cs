/*
 * Checks how hands are recognised as already known, always by game number together with room.
 * CheckDuplicates answers from the handhistory table and also remembers the numbers it has
 * checked. GamenumbersDatabaseProvider reads the stored numbers and takes new ones through Add.
 * ProcessedSummariesProvider finds tournaments by their stored summaries.
 */
using Common;
using Npgsql;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class DuplicatesTests
    {
        [Fact]
        public void HandsStoredOrCheckedBeforeAreDuplicates()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                // Game number 1001 is stored in the first room and game number 1002 in the other
                // room.
                database.Execute("insert into handhistory (room_id, gamenumber, hh) values (@room, 1001, 'hh'), (@other, 1002, 'hh')",
                    new NpgsqlParameter("room", (short)Rooms.PokerStars), new NpgsqlParameter("other", (short)Rooms.Pacific));
                // The game-number provider is registered before CheckDuplicates is created.
                Workflow.RegisterInstance(new GamenumbersDatabaseProvider());
                var check = new CheckDuplicates();

                Assert.True(check.IsDuplicate(1001, Rooms.PokerStars));
                // 1002 is stored only in the other room, so the first check in this room is false.
                // The check then remembers it, and the same check made again is true.
                Assert.False(check.IsDuplicate(1002, Rooms.PokerStars));
                Assert.True(check.IsDuplicate(1002, Rooms.PokerStars));
                Assert.True(check.IsDuplicate(1002, Rooms.Pacific));

                Assert.True(DatabaseService.DatabaseContainsHand(1001, Rooms.PokerStars));
                Assert.False(DatabaseService.DatabaseContainsHand(1001, Rooms.Pacific));
            }
        }

        [Fact]
        public void GameNumbersStoredAfterTheFirstReadAreKnownOnceAdded()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                // The provider is created before anything is stored, so it starts with no game
                // numbers.
                var gamenumbers = new GamenumbersDatabaseProvider();
                Assert.False(gamenumbers.Contains(7, Rooms.PokerStars));

                database.Execute("insert into handhistory (room_id, gamenumber, hh) values (@room, 7, 'hh')", new NpgsqlParameter("room", (short)Rooms.PokerStars));
                // A number stored after the provider was created is known to that provider only
                // once it has been added.
                gamenumbers.Add(7, Rooms.PokerStars);

                Assert.True(gamenumbers.Contains(7, Rooms.PokerStars));
                // A new provider reads the stored number from the database.
                Assert.True(new GamenumbersDatabaseProvider().Contains(7, Rooms.PokerStars));
            }
        }

        [Fact]
        public void TournamentsWithStoredSummariesAreProcessed()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                database.Execute("insert into tournament_summaries (tournament_id, room_id, summary) values (55, @room, 's')", new NpgsqlParameter("room", (short)Rooms.PokerStars));
                var summaries = new ProcessedSummariesProvider();

                // The summary is stored for the first room only, so the same tournament id in
                // another room is not processed.
                Assert.True(summaries.IsProcessed(55, Rooms.PokerStars));
                Assert.False(summaries.IsProcessed(55, Rooms.Pacific));
            }
        }
    }
}
