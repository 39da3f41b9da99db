/*
 * Fills a built test database with players, hand counts, a colour marker and a tournament, then
 * runs DatabaseModule.Initialize. Every repository and service it registers in Workflow must then
 * be retrievable and must hold the stored data. Some repositories load in the background, so the
 * assertions either wait for the loading to finish or poll until the data appears.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Common;
using Npgsql;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class DatabaseModuleTests
    {
        [Fact]
        public void InitializeRegistersAndLoadsEveryRepository()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                // The apostrophe in the nickname checks that the nickname is quoted properly on
                // its way to and from SQL.
                var regular = new NicknameRoom { Nickname = "Reg O'Neil", Room = Rooms.PokerStars };
                var fish = new NicknameRoom { Nickname = "fish", Room = Rooms.PokerStars };

                // The regular has 150 hands and a VPIP of 30 out of 150 in the players table.
                database.Execute("insert into players (nickname, room_id, hands, vpip_cases, pfr_cases, vpip_opps) values (@nickname, @room, 150, 30, 20, 150)",
                    new NpgsqlParameter("nickname", regular.Nickname), new NpgsqlParameter("room", (int)regular.Room));
                // The fish has two player_pdi rows with 20 and 200 hands, so his hand counts must
                // be summed per player.
                database.Execute("insert into player_pdi (nickname, room_id, hands_count) values (@nickname, @room, 150), (@fish, @room, 20), (@fish, @room, 200)",
                    new NpgsqlParameter("nickname", regular.Nickname), new NpgsqlParameter("fish", fish.Nickname), new NpgsqlParameter("room", (int)regular.Room));

                LargeObjectsTableHelper.CreateTableIfNotExists();
                // The marker and the tournament are saved before Initialize, so they can only come
                // back through the loading it starts.
                new ColorMarkersRepository().Set(fish, new ColorMarker { Color = "Blue" });
                var tournaments = new TournamentInfoRepository();
                tournaments.AddOrUpdate(new TournamentInfo { Id = 4711, Room = Rooms.PokerStars, BuyIn = 11, TotalPlayers = 180 });
                tournaments.Save();

                new DatabaseModule().Initialize();

                var baseStats = Workflow.GetOrThrow<PlayersBaseStatsRepository>();
                // WaitLoadingPlayers blocks until the base stats have loaded.
                baseStats.WaitLoadingPlayers();
                Assert.Equal(150, baseStats.GetBaseStats(regular).Hands);

                // Three player_pdi rows belong to two players, so the count is of distinct
                // players.
                WaitUntil(() => PlayersRepository.PlayersCount == 2);
                Assert.Equal(fish, PlayersRepository.GetMostActivePlayer().Player);
                // The fish's two rows add up to 20 + 200 = 220, more than the regular's 150.
                Assert.Equal(220, PlayersRepository.GetMostActivePlayer().HandsCount);

                Assert.Equal("Blue", Workflow.GetOrThrow<ColorMarkersRepository>().Get(fish).Color);
                var markers = Workflow.GetOrThrow<IColorMarkersProvider>();
                // The fish has a marker but it is not marked as a reg. The regular has no marker
                // and counts as a reg by his base stats.
                Assert.False(markers.GetMarker(fish, null).IsReg);
                Assert.True(markers.GetMarker(regular, null).IsReg);

                var tournamentInfo = Workflow.GetOrThrow<TournamentInfoRepository>();
                WaitUntil(() => tournamentInfo.Get(4711) != null);
                Assert.Equal(180, tournamentInfo.Get(4711).TotalPlayers);

                // One PsdCache instance serves as both the cache and the statistics data provider.
                Assert.Same(Workflow.GetOrThrow<PsdCache>(), Workflow.GetOrThrow<IPlayerStatisticsDataProvider>());
                Assert.True(Workflow.GetOrThrow<PsdCache>().ClearOnManualImportStopped);
                Assert.Same(Workflow.GetOrThrow<IRegHelper>(), RegHelperProvider.Current);
                // GetOrThrow throws when nothing is registered, so each of these bare calls
                // asserts a registration.
                Workflow.GetOrThrow<PlayerNotesProvider>();
                Workflow.GetOrThrow<QuickNotesService>();
                Workflow.GetOrThrow<GamenumbersDatabaseProvider>();
                Workflow.GetOrThrow<CheckDuplicates>();
                Workflow.GetOrThrow<ProcessedSummariesProvider>();
                Assert.IsType<DatabaseDialogServiceService>(Workflow.GetOrThrow<IDatabaseDialogService>());
            }
        }

        /// <summary>
        /// Polls the condition every 20 ms and fails the test once 20 seconds have passed without
        /// it becoming true.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "The background load did not finish");
                Thread.Sleep(20);
            }
        }
    }
}
