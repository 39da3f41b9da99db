/*
 * Checks that the aliases tab loads the stored aliases and lets a new one be named and filled. On
 * save it drops both the new alias that has no players and the alias that was removed, and it
 * reports each creation and deletion on the shared event aggregator. Two aliases are first written
 * to disk, and a fresh repository then feeds the tab. After Save, a third repository reads back
 * what was kept. The subscribers are removed in finally so that they stop collecting events raised
 * by later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// The aliases tab: aliases added, filled with players and removed, saved through the alias
    /// repository (one file per alias under Config\PlayerAlias).
    /// </summary>
    [Collection("CurrentDirectory")]
    public class PlayerAliasesTests
    {
        /// <summary>
        /// Builds an alias with the given id and name, holding one player per nickname, all in the
        /// same room.
        /// </summary>
        private static PlayerAlias Alias(int id, string name, params string[] nicknames)
        {
            var alias = new PlayerAlias { Id = id, Name = name };
            alias.Players.AddRange(nicknames.Select(x => new NicknameRoom { Nickname = x, Room = Rooms.PokerStars }));
            return alias;
        }

        [Fact]
        public void AddedAliasesWithPlayersAreSavedAndRemovedOrEmptyOnesDeleted()
        {
            // All repository reads and writes happen inside this scope. The class is in the
            // CurrentDirectory collection, so xUnit does not run it alongside other tests that
            // change the working directory.
            using (new ConfigWorkDir())
            {
                var stored = new Repository<PlayerAlias>();
                foreach (PlayerAlias alias in new[] { Alias(5, "Reg", "reg1"), Alias(6, "Old", "old1") })
                {
                    // Each alias is both added to this repository's list and written to its own
                    // file, so a new repository can find it later.
                    stored.AddObject(alias);
                    stored.SaveObject(alias);
                }

                var created = new List<string>();
                Action<PlayerAlias> onCreated = x => created.Add(x.Name);
                Workflow.EventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Subscribe(onCreated);
                var deleted = new List<string>();
                Action<PlayerAlias> onDeleted = x => deleted.Add(x.Name);
                Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(onDeleted);
                try
                {
                    // The tab gets a fresh repository, so it sees only what was read back from the
                    // files, not the in-memory list of stored.
                    var tab = new ConfigPlayerAliasesViewModel(new Repository<PlayerAlias>());
                    // A title is the alias name followed by its player count in brackets. The
                    // titles are sorted because the load order is not part of the check.
                    Assert.Equal(new[] { "Old (1)", "Reg (1)" }, tab.Aliases.Select(x => x.Title).OrderBy(x => x));

                    // The new alias is appended last. Its default name is "new name", as the event
                    // lists below show.
                    tab.AddAliasCommand.Execute(null);
                    PlayerAliasViewModel fish = tab.Aliases.Last();
                    fish.Name = "Fish";
                    fish.Players.Add(new NicknameRoom { Nickname = "fish1", Room = Rooms.PokerStars });
                    fish.Players.Add(new NicknameRoom { Nickname = "fish2", Room = Rooms.Pacific });
                    // The title tracks the players: two added players give "Fish (2)".
                    Assert.Equal("Fish (2)", fish.Title);
                    // An alias left without players is not kept.
                    tab.AddAliasCommand.Execute(null);
                    // Removing an existing alias takes effect only when Save runs.
                    tab.RemoveAliasCommand.Execute(tab.Aliases.Single(x => x.Name == "Old"));
                    tab.Save();
                }
                finally
                {
                    Workflow.EventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Unsubscribe(onCreated);
                    Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PlayerAlias>>().Unsubscribe(onDeleted);
                }

                // The empty alias is announced as created even though Save does not keep it, so it
                // also appears in the deleted list.
                Assert.Equal(new[] { "Fish", "new name" }, created);
                // The deleted ones are announced too (the range research lists drop them).
                Assert.Equal(new[] { "new name", "Old" }, deleted.OrderBy(x => x));
                // A third repository reads the files back, so this checks only what was actually
                // persisted.
                List<PlayerAlias> saved = new Repository<PlayerAlias>().ListObjects.OrderBy(x => x.Name).ToList();
                Assert.Equal(new[] { "Fish", "Reg" }, saved.Select(x => x.Name));
                Assert.Equal(new[] { "fish1", "fish2" }, saved[0].Players.Select(x => x.Nickname));
                // The room of each player is saved along with the nickname.
                Assert.Equal(Rooms.Pacific, saved[0].Players[1].Room);
            }
        }
    }
}
