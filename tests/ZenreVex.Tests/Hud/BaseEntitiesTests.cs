using System;
using System.Linq;
using System.Threading;
using Xunit;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Hud.Остальное;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Tests.Config;
using ZenreVex.Tests.Import;

namespace ZenreVex.Tests.Hud
{
    /// <summary>
    /// A new user's program folder: the modules' start writes the base entities, whose HUD shows
    /// the base stat of the players of an imported hand.
    /// </summary>
    [Collection("Database")]
    public class BaseEntitiesTests
    {
        [Fact]
        public void HudOfAnImportedHandHasTheBaseProfileShowingThePlayersBaseStat()
        {
            using (new ConfigWorkDir())
            using (var env = new ImportEnvironment())
            {
                // The program's start as far as it goes without a screen.
                ModelModule.LoadProtoMetadata();
                // A folder of filters of the user's own (as converted from version 2.0), one under
                // the base VPIP's id, and no profile: the base profiles come with their own filters.
                Workflow.RegisterInstance(new Repository<Filter>());
                new Filter { Id = 1, Name = "Mine", Streets = { new StreetFilterOptions { Street = Streets.Preflop } } }.SaveEntity();
                ZenreVexModule.LoadEntities();
                string file = env.Write("ps.txt", HandHistories.PokerStars(101) + HandHistories.PokerStarsWalk(102));
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
                ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, null);

                Hand hand = Hand.FromHandHistory(HandHistories.PokerStars(101));
                HudData hud = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, hand.HeroPlayer, LogSessions.Hud, null);

                Assert.True(hud.HudProfile.IsBase);
                Assert.Equal("Mine", 1.GetFilter().Name);
                var table = (StatsTable)hud.HudPopupProxy.SeatPage.StatPageItems.Single().Content;
                var counter = table.Cells.Select(x => x.Content).OfType<HandsCounterCellContent>().Single();
                var cell = table.Cells.Select(x => x.Content).OfType<StatCellContent<Filter>>().Single();
                // What the cell reads of each player: his stat of the HUD's game type.
                (int, int) Value(string nickname)
                {
                    StatData stat = hud.Psds[nickname].GetGameTypeData(hud.GameTypeOption.Id).GetStatData(cell.FilterId);
                    return (stat.Cases, stat.Opportunities);
                }

                // Hero raised and Villain2 called: both put money in; Villain1 folded. In the walk
                // the others folded, and Hero had no chance to put money in.
                Assert.Equal(new[] { (1, 1), (0, 2), (1, 2) }, new[] { Value("Hero"), Value("Villain1"), Value("Villain2") });
                // The hands counter counts both hands of each player, as the counter's view sums them.
                Assert.All(hud.Psds.Values, x => Assert.Equal(2, x.GameTypesData.Values.Sum(data => data.GetOpportunities(counter.FilterId))));
            }
        }
    }
}
