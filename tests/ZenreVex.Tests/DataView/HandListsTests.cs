/*
 * Exercises the hand lists behind stat popups. HandListHelper.GetHandsGrouped takes the hand ids
 * of diagram cells and, depending on the shared ConfigPopupsOnStats grouping limits, returns
 * nothing, all hands or a few per cell, reading them from the handhistory table through
 * HandsFromDatabaseProvider. Other tests cover the fluent builders of hand view properties, a
 * collection that loads items lazily by key, quick notes saved and announced on the global event
 * aggregator, and expression stats notified when the filters they use change. The database tests
 * share one collection so they don't run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using Xunit;
using ZenreVex.Common.Infrastructure;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Tests.Core;
using ZenreVex.Tests.Database;

namespace ZenreVex.Tests.DataView
{
    [Collection("Database")]
    public class HandListsTests
    {
        private static PostflopDiagramDataProxy Diagram(params (int Group, int[] HandIds)[] cells)
        {
            // Builds a postflop diagram from (group, hand ids) pairs, one cell per pair, with each
            // hand tagged by its cell's group id.
            return new PostflopDiagramDataProxy(cells.Select(c => new PostflopDiagramCellDataProxy(c.Group,
                c.HandIds.Select(id => new PostflopCellHandData { HandId = id, FilterGroupId = c.Group }).ToList())).ToList());
        }

        private static void WithGrouping(int min, int max, int perGroup, System.Action test)
        {
            // Sets the shared grouping limits while test runs, and restores the old values in
            // finally even if an assertion throws.
            ConfigPopupsOnStats config = ConfigPopupsOnStats.I;
            (int, int, int) saved = (config.MinHandsCountToGroup, config.MaxHandsCountToGroup, config.HandsPerGroup);
            (config.MinHandsCountToGroup, config.MaxHandsCountToGroup, config.HandsPerGroup) = (min, max, perGroup);
            try { test(); }
            finally { (config.MinHandsCountToGroup, config.MaxHandsCountToGroup, config.HandsPerGroup) = saved; }
        }

        [Fact]
        public void NoListWithoutDataOrOverTheMaximum()
        {
            WithGrouping(1, 2, 1, () =>
            {
                // A null diagram gives a null list.
                Assert.Null(HandListHelper.GetHandsGrouped(null));
                // Hands not stored (id 0) count one by one, so three of them pass the maximum.
                Assert.Null(HandListHelper.GetHandsGrouped(Diagram((0, new[] { 0, 0, 0 }))));
                // Two unstored hands stay within the maximum, so the result is an empty list
                // rather than null, and none of them ends up in it.
                Assert.Empty(HandListHelper.GetHandsGrouped(Diagram((0, new[] { 0, 0 }))));
            });
        }

        [Fact]
        public void HandsAreReadBackAllUnderTheMinimumElsePerGroup()
        {
            using (TestDatabase.CreateBuilt())
            {
                // Stores three copies of the parsed showdown text and keeps the generated ids.
                List<int> ids = Enumerable.Range(0, 3).Select(_ =>
                    "insert into handhistory (room_id, gamenumber, hh) values (@room, null, @hh) returning hh_id".ExecuteQuery(
                        dr => dr.GetInt32(0), new NpgsqlParameter("room", (short)Rooms.PokerStars), new NpgsqlParameter("hh", CoreHands.Showdown)).Single()).ToList();
                // Stores a row whose text is not a hand at all, to check that unparsable rows drop
                // out.
                int broken = "insert into handhistory (room_id, gamenumber, hh) values (@room, null, 'no hand') returning hh_id".ExecuteQuery(
                    dr => dr.GetInt32(0), new NpgsqlParameter("room", (short)Rooms.PokerStars)).Single();
                // Two cells, both in group 0: the first holds two good hands and the broken one,
                // and the second holds one good hand.
                PostflopDiagramDataProxy diagram = Diagram((0, new[] { ids[0], ids[1], broken }), (0, new[] { ids[2] }));

                WithGrouping(10, 100, 1, () =>
                {
                    List<HandGrouped> all = HandListHelper.GetHandsGrouped(diagram).ToList();
                    // Four hands are under the minimum of 10, so every hand is read and the broken
                    // one drops out.
                    Assert.Equal(new int?[] { ids[0], ids[1], ids[2] }, all.Select(x => x.Hand.IdInDatabase));
                });
                // The four hands reach the minimum of 2, so grouping applies with HandsPerGroup
                // set to 1.
                WithGrouping(2, 100, 1, () =>
                {
                    // One hand of each cell.
                    Assert.Equal(new int?[] { ids[0], ids[2] }, HandListHelper.GetHandsGrouped(diagram).Select(x => x.Hand.IdInDatabase));
                });

                // With both flags false the result keeps one slot per id, holding null for the
                // broken row and for an id that isn't stored.
                List<ZenreVex.ParseAndProcess.Hand> read = HandsFromDatabaseProvider.ToHandsFromDatabase(new[] { ids[1], broken, 999999 }, false, false);
                Assert.Equal(3, read.Count);
                Assert.Equal(ids[1], read[0].IdInDatabase);
                Assert.Null(read[1]);
                Assert.Null(read[2]);
                // With both flags true, only the good hand remains.
                Assert.Single(HandsFromDatabaseProvider.ToHandsFromDatabase(new[] { ids[1], broken, 999999 }, true, true));
                Assert.Equal(ids[2], HandsFromDatabaseProvider.GetHand(ids[2]).IdInDatabase);
            }
        }

        [Fact]
        public void HandIdPropsAreBuiltByTheSameStepsForEachId()
        {
            // The builder lambda runs once per id, so every props object gets the same settings
            // and differs only in HandId.
            List<HandIdViewProps> props = HandIdViewProps.FromHandIds(new[] { 5, 7 }, x => x.Player("Hero").Filter(12)
                .DetectPlayerBasedOnFilter(true).DetectedByFilterPlayerHitedAction(ActionTypes.Raise).DetectedByFilterPlayerPocketHandCellNmb(3));
            Assert.Equal(new[] { 5, 7 }, props.Select(x => x.HandId));
            // DetectPlayerIfHeHitedFilterOpps is never set by the chain and stays false.
            Assert.All(props, x => Assert.Equal(("Hero", 12, true, false, ActionTypes.Raise, 3),
                (x.Player, x.FilterId, x.DetectPlayerBasedOnFilter, x.DetectPlayerIfHeHitedFilterOpps, x.DetectedByFilterPlayerHitedAction, x.DetectedByFilterPlayerPocketHandCellNmb)));
            // A view-props builder with no hand still carries the player set on it.
            Assert.Equal("Villain", HandViewProps.Create(null).Player("Villain").Build().PlayerInFocus);
        }

        private class CountingCollection : LazyObservableCollection<int, string>
        {
            /// <summary>
            /// Counts LoadItem calls so the test can see when items are loaded.
            /// </summary>
            public int Loads;

            public override string LoadItem(int key)
            {
                Loads++;
                return "hand " + key;
            }
        }

        [Fact]
        public void LazyItemsLoadOnceUntilTheirKeyLeaves()
        {
            var list = new CountingCollection { 1, 2 };
            // Adding keys loads nothing.
            Assert.Equal(0, list.Loads);
            Assert.Equal("hand 2", list.GetItem(1));
            // Index 1 holds key 2, and the second GetItem is served from the cache.
            Assert.Equal("hand 2", list.GetItem(1));
            Assert.Equal(1, list.Loads);
            list.RemoveAt(1);
            // Removing the key drops its cached item, so re-adding key 2 loads it again.
            list.Add(2);
            list.GetItem(1);
            Assert.Equal(2, list.Loads);
        }
    }

    public class QuickNotesTests
    {
        [Fact]
        public void SavedQuickNotesReplaceTheGroupsAndAreAnnounced()
        {
            // A fresh group id keeps this test apart from notes saved elsewhere, which is also why
            // announcements are counted for this group only.
            Guid group = Guid.NewGuid();
            var announced = new List<NoteGroupQuickNotes>();
            global::Common.Workflow.EventAggregator.GetEvent<QuickNotesSaved>().Subscribe(announced.Add);
            var repository = new QuickNotesRepository();
            Assert.Null(repository.Get(group));

            repository.Save(new NoteGroupQuickNotes { GroupId = group, QuickNotes = { new QuickNote { Text = "fish" } } });
            // The second save replaces the group's notes rather than adding to them.
            repository.Save(new NoteGroupQuickNotes { GroupId = group, QuickNotes = { new QuickNote { Text = "nit" }, new QuickNote { Text = "reg" } } });

            // A new repository reads the saved notes, so Save stores them beyond the instance that
            // saved them.
            Assert.Equal(new[] { "nit", "reg" }, new QuickNotesRepository().Get(group).QuickNotes.Select(x => x.Text));
            // Each save publishes one QuickNotesSaved event.
            Assert.Equal(2, announced.Count(x => x.GroupId == group));
        }
    }

    public class ExpressionStatChangesTests
    {
        [Fact]
        public void ExpressionCellsHearChangesOfTheFiltersTheirStatUses()
        {
            // The repository points at a folder that doesn't exist, and the stat is added in
            // memory.
            var stats = new ZenreVex.Common.Repository<ExpressionStat>("no such folder");
            // Stat 41 uses filters 5 and 6.
            stats.AddObject(new ExpressionStat { Id = 41, Expression = new StatisticalExpression { Value = "cases(5) / opps(6)" } });
            // The repository is registered on the global Workflow before the aggregator is
            // created.
            global::Common.Workflow.RegisterInstance(stats);
            var aggregator = new ExpressionStatChangedEventAggregator();
            var player = new NicknameRoom { Nickname = "Villain", Room = Rooms.PokerStars };
            int heard = 0;
            aggregator.Subscribe(41, player, null, () => heard++);

            var changed = global::Common.Workflow.EventAggregator.GetEvent<PsdChanged>();
            // Both of the stat's filters change in one event, yet the cell is notified only once.
            changed.Publish(new PsdChangedEventArgs { Player = player, ChangedFiltersIds = new List<int> { 6, 5 } });
            // A change to a filter the stat doesn't use, and then a change for another player,
            // notify nothing.
            changed.Publish(new PsdChangedEventArgs { Player = player, ChangedFiltersIds = new List<int> { 7 } });
            changed.Publish(new PsdChangedEventArgs { Player = new NicknameRoom { Nickname = "Other", Room = Rooms.PokerStars }, ChangedFiltersIds = new List<int> { 5 } });

            Assert.Equal(1, heard);
        }
    }
}
