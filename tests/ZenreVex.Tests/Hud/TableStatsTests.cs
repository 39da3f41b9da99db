/*
 * A TablesPsdCache is fed hands under two table handles, and a filter's cases and opportunities
 * are read per table and player. This shows that each table keeps only its own hands' stats.
 * Removing a table drops its players' data.
 */
using System;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;
using ZenreVex.Tests.Import;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// The HUD's table statistics mode: the auto-imported hands of each table are counted in
    /// statistics of that table only, dropped with the table.
    /// </summary>
    [Collection("Database")]
    public class TableStatsTests
    {
        [Fact]
        public void TableStatsCountOnlyTheTablesHands()
        {
            // The environment stores filter 11, the open raise, and the registrations scope a
            // PreparedFiltersRepository to this using block.
            using (var env = new ImportEnvironment(BuildStatsTests.OpenRaise(11)))
            using (new CoreHands.Registrations().Add(new PreparedFiltersRepository()))
            {
                var cache = new TablesPsdCache();
                IntPtr alpha = new IntPtr(1), beta = new IntPtr(2);
                // Hand 101 and the walk 102 go to alpha; hand 103, a copy of 101 under another
                // number, goes to beta.
                cache.OnHandImported(alpha, Hand.FromHandHistory(HandHistories.PokerStars(101)));
                cache.OnHandImported(alpha, Hand.FromHandHistory(HandHistories.PokerStarsWalk(102)));
                cache.OnHandImported(beta, Hand.FromHandHistory(HandHistories.PokerStars(103)));

                (int, int) Stat(IntPtr table, string nickname)
                {
                    // GetTablePsd is not null-guarded here, so Stat needs a player who sat at that
                    // table; missing game-type or stat data reads as (0, 0).
                    StatData stat = cache.GetTablePsd(table, new NicknameRoom { Nickname = nickname, Room = Rooms.PokerStars })
                        .GetGameTypeData(ImportEnvironment.GameTypeId)?.GetStatData(11);
                    return (stat?.Cases ?? 0, stat?.Opportunities ?? 0);
                }

                // Hero opened at both tables; Villain1 could open only in the walk, at the first.
                Assert.Equal((1, 1), Stat(alpha, "Hero"));
                // In hand 101 Hero raised first, so Villain1 never had an open; in the walk he
                // acted first and folded, which is one opportunity.
                Assert.Equal((0, 1), Stat(alpha, "Villain1"));
                Assert.Equal((1, 1), Stat(beta, "Hero"));
                // At beta Villain1 sat only in hand 103, after Hero's raise, so he has data but no
                // opportunity.
                Assert.Equal((0, 0), Stat(beta, "Villain1"));
                // Utg never sat at beta, so the cache has no data for him.
                Assert.Null(cache.GetTablePsd(beta, new NicknameRoom { Nickname = "Utg", Room = Rooms.PokerStars }));

                cache.RemoveTable(alpha);
                // After RemoveTable the table's players are gone too.
                Assert.Null(cache.GetTablePsd(alpha, new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars }));
            }
        }
    }
}
