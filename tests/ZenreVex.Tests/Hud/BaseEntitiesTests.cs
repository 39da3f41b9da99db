using System;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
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
                StatsTable Table() => (StatsTable)hud.HudPopupProxy.SeatPage.StatPageItems.Single().Content;

                Assert.True(hud.HudProfile.IsBase);
                Assert.Equal("Mine", 1.GetFilter().Name);
                var counter = Table().Cells.Select(x => x.Content).OfType<HandsCounterCellContent>().Single();
                var cell = Table().Cells.Select(x => x.Content).OfType<StatCellContent<Filter>>().Single();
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

                // The base VPIP renamed and the HUD profile deleted: the next start writes the base
                // HUD again over the base filters that are there, which have the stats, and no copy.
                Filter vpip = cell.FilterId.GetFilter();
                vpip.Name = "My VPIP";
                vpip.SaveEntity();
                var filterIds = Workflow.Get<Repository<Filter>>().ListObjects.Select(x => x.Id).OrderBy(x => x).ToList();
                Workflow.Get<Repository<HudProfile>>().RemoveAndDeleteObject(hud.HudProfile);
                ZenreVexModule.LoadEntities();
                hud = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, hand.HeroPlayer, LogSessions.Hud, null);

                Assert.Equal(filterIds, Workflow.Get<Repository<Filter>>().ListObjects.Select(x => x.Id).OrderBy(x => x));
                Assert.Equal(new[] { cell.FilterId, counter.FilterId }, Table().Cells.Select(x => ((IFilterContainer)x.Content).FilterId));
                Assert.Equal((1, 1), Value("Hero"));
            }
        }

        /// <summary>
        /// Spot hands, after the user added "NL cash" and "6-max" beside the first start's
        /// "All games": the base VPIP counts each player's first preflop decision in the option his
        /// hand fits.
        /// </summary>
        [Fact]
        public void BaseVpipCountsTheFirstPreflopDecisionInTheMostParticularGameType()
        {
            using (new ConfigWorkDir())
            using (var env = new ImportEnvironment())
            {
                ModelModule.LoadProtoMetadata();
                ZenreVexModule.LoadEntities();
                // A filter of a hold'em preflop range (of no hand) checks the Omaha hand too.
                Workflow.Get<Repository<Filter>>().ListObjects.Add(new Filter { Id = 11, Name = "None", HandStregth = new HandStrengthFilter { IsFullPreflopRange = false, PreflopRange = new bool[169] } });
                var page = new ConfigGameTypesViewModel(ConfigGameTypes.I);
                page.GameTypes.AddNewItemCommand.Execute(null);
                GameTypeOptionViewModel nlCash = page.GameTypes.Items[1];
                nlCash.Name = "NL cash";
                nlCash.GameType.IsNoLimit = nlCash.GameType.IsCash = true;
                // An option of a table size alone, as the page sets it.
                page.GameTypes.AddNewItemCommand.Execute(null);
                GameTypeOptionViewModel sixMax = page.GameTypes.Items[2];
                sixMax.Name = "6-max";
                sixMax.GameType.TableSizeRange.Left = sixMax.GameType.TableSizeRange.Right = 6;
                page.Save();

                const string nl = "Hold'em No Limit ($0.05/$0.10 USD)";
                string file = env.Write("ps.txt",
                    HandHistories.PokerStarsSpot(201, nl, "Btn Sb Bb Utg Co", "Utg: raises $0.20 to $0.30\nCo: raises $0.60 to $0.90\nBtn: raises $1.80 to $2.70\nSb: folds\nBb: calls $2.60\n"
                        + "Utg: folds\nCo: folds\n*** FLOP *** [2c 7d 9h]\nBb: checks\nBtn: bets $2\nBb: folds\nBtn collected $6.65 from pot")
                    + HandHistories.PokerStarsSpot(202, nl, "Btn Sb Bb Utg", "Utg: calls $0.10\nBtn: calls $0.10\nSb: folds\nBb: checks\n*** FLOP *** [2c 7d 9h]\nBb: checks\nUtg: bets $0.20\nBtn: folds\nBb: folds\nUtg collected $0.35 from pot")
                    + HandHistories.PokerStarsSpot(203, "Hold'em Limit ($0.10/$0.20 USD)", "Btn Sb Bb Utg", "Utg: calls $0.10\nBtn: calls $0.10\nSb: folds\nBb: raises $0.10 to $0.20\nUtg: folds\nBtn: folds\nBb collected $0.35 from pot")
                    + HandHistories.PokerStarsSpot(204, "Omaha Pot Limit ($0.05/$0.10 USD)", "Hero Villain1 Villain2", "Dealt to Hero [Ah Kd Qs Jc]\nHero: raises $0.25 to $0.35\nVillain1: folds\nVillain2: folds\nHero collected $0.25 from pot"));
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, null, DateTime.MinValue);
                ImportHelper.BuildStats(new UnbuiltHandsProvider().GetUnbuiltHands(), CancellationToken.None, null);

                (int, int) Vpip(GameTypeOptionViewModel option, string nickname)
                {
                    StatData stat = env.Psd(nickname).GetGameTypeData(option.Model.Id).GetStatData(BaseEntities.VpipFilterId);
                    return (stat.Cases, stat.Opportunities);
                }

                // NL cash: Bb called the 4-bet cold and checked his option over limps; Sb, who
                // folded to the 4-bet and to the limps, had two chances.
                Assert.Equal(new[] { (1, 2), (0, 2), (1, 1) }, new[] { Vpip(nlCash, "Bb"), Vpip(nlCash, "Sb"), Vpip(nlCash, "Co") });
                // 6-max, before All games: the limit hand, where Bb raised over the limps, and the
                // Omaha hand, counted for every player though the hold'em grid takes none of its cards.
                Assert.Equal(new[] { (1, 1), (1, 1), (0, 1), (0, 1) }, new[] { Vpip(sixMax, "Bb"), Vpip(sixMax, "Hero"), Vpip(sixMax, "Villain1"), Vpip(sixMax, "Villain2") });
                Assert.True(env.Psd("Hero").GetGameTypeData(sixMax.Model.Id).GetStatData(BaseEntities.VpipFilterId).PreflopDiagramData.IsEmpty());
            }
        }
    }
}
