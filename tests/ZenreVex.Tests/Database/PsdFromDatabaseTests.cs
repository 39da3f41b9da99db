/*
 * Writes serialized statistics chunks into player_pdi and reads them back through
 * PsdFromDatabaseProvider. The provider deserializes every row stored for a nickname and room and
 * merges the rows into one PlayerStatisticsData. A player with no rows gives null, and a row that
 * is not bytes makes the provider throw.
 */
using System;
using System.Collections.Generic;
using Common;
using Npgsql;
using NpgsqlTypes;
using ProtoBuf.Meta;
using Xunit;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class PsdFromDatabaseTests
    {
        /// <summary>
        /// The apostrophe in the nickname tests quoting on the way into SQL and back.
        /// </summary>
        private static readonly NicknameRoom Player = new NicknameRoom { Nickname = "O'Brien", Room = Rooms.PokerStars };

        [Fact]
        public void PlayersStatsAreReadBackMergedOverTheirChunks()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                InsertChunk(database, Player, Chunk(2, 4));
                InsertChunk(database, Player, Chunk(3, 5));
                // Same nickname, different room: this chunk must not be merged with the player's
                // chunks.
                InsertChunk(database, new NicknameRoom { Nickname = "O'Brien", Room = Rooms.Pacific }, Chunk(100, 100));

                var psd = ReadPsd(Player);

                var stat = psd.GetGameTypeData(1).GetStatData(7);
                // Merging sums the chunks' counts: 2 + 3 = 5 cases and 4 + 5 = 9 opportunities.
                // The other room's 100 is left out.
                Assert.Equal(5, stat.Cases);
                Assert.Equal(9, stat.Opportunities);
            }
        }

        [Fact]
        public void PlayerWithoutStatsHasNone()
        {
            using (TestDatabase.CreateBuilt())
            {
                Assert.Null(ReadPsd(Player));
            }
        }

        [Fact]
        public void UnreadableChunkIsReportedAsDatabaseFault()
        {
            // The static overload takes the raw column values. A value that is a string rather
            // than a byte array raises InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PsdFromDatabaseProvider.GetPsd(new object[] { "not bytes" }, out _));
        }

        /// <summary>The provider as the program's PsdCache makes it.</summary>
        private static PlayerStatisticsData ReadPsd(NicknameRoom player)
        {
            // The provider deserializes with protobuf-net's default runtime model.
            return new PsdFromDatabaseProvider { PsdProtoModel = RuntimeTypeModel.Default }.GetPsd(player);
        }

        private static PlayerStatisticsData Chunk(int cases, int opportunities)
        {
            return new PlayerStatisticsData
            {
                Player = Player,
                GameTypesData = new Dictionary<int, GameTypeStatData>
                {
                    [1] = new GameTypeStatData { FiltersData = new Dictionary<int, StatData> { [7] = new StatData { Cases = cases, Opportunities = opportunities } } }
                }
            };
        }

        private static void InsertChunk(TestDatabase database, NicknameRoom player, PlayerStatisticsData chunk)
        {
            // The chunk goes in as bytea, serialized with the same protobuf helper that the
            // provider reads with.
            database.Execute("insert into player_pdi (nickname, room_id, pdi) values (@nickname, @room, @pdi)",
                new NpgsqlParameter("nickname", player.Nickname), new NpgsqlParameter("room", (int)player.Room),
                new NpgsqlParameter("pdi", NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(chunk) });
        }
    }
}
