/*
 * Saves notes, quick notes and colour markers for one player and reads them back through new
 * instances, so the data must come from the database. It also checks that a player without a
 * marker counts as a reg by his base stats alone. Each test creates the large-objects table and
 * registers the instances the later calls look up in Workflow.
 */
using System;
using System.Collections.Generic;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Tests.Database
{
    [Collection("Database")]
    public class NotesAndMarkersTests
    {
        /// <summary>
        /// The slash in the nickname tests storage under a nickname that contains a path separator.
        /// </summary>
        private static readonly NicknameRoom Player = new NicknameRoom { Nickname = "villain/1", Room = Rooms.PokerStars };

        [Fact]
        public void NotesAndQuickNotesAreSavedAndReadBack()
        {
            using (TestDatabase.CreateBuilt())
            {
                LargeObjectsTableHelper.CreateTableIfNotExists();
                var notes = new PlayerNotesProvider();
                // The registered provider is created before QuickNotesService, which is created
                // without arguments.
                Workflow.RegisterInstance(notes);
                var group = new NoteGroup { Id = Guid.NewGuid(), Title = "Preflop" };

                notes.AddNote(Player, new Note { Id = Guid.NewGuid(), NoteGroupId = group.Id, NoteBoxData = new NoteBoxData { DocumentsXaml = "typed", NotedHands = new List<NotedHand>() } });
                // The quick-note text contains &, < and >, which must be escaped in the stored
                // XAML.
                new QuickNotesService().AddQuickNote(Player, group, "3bets light & <wide>", null);

                var read = new PlayerNotesProvider().GetNotes(Player);

                // Notes come back in the order they were added, with the typed note first and the
                // quick note second.
                Assert.Equal(2, read.Count);
                Assert.Equal("typed", read[0].NoteBoxData.DocumentsXaml);
                Assert.Equal(group.Id, read[1].NoteGroupId);
                Assert.Equal("Preflop", read[1].NoteGroupName);
                Assert.Contains("Text=\"3bets light &amp; &lt;wide&gt;\"", read[1].NoteBoxData.DocumentsXaml);
                // A nickname that is only a prefix of the player's nickname finds none of his
                // notes.
                Assert.Empty(new PlayerNotesProvider().GetNotes(new NicknameRoom { Nickname = "villain", Room = Rooms.PokerStars }));
            }
        }

        [Fact]
        public void ColourMarkersAreSavedReadBackAndRemoved()
        {
            using (TestDatabase.CreateBuilt())
            {
                LargeObjectsTableHelper.CreateTableIfNotExists();
                var provider = new ColorMarkersProvider(new ColorMarkersRepository(), new RegHelper());
                var marker = new ColorMarker { Color = "Green", Description = "tight reg", IsReg = true };

                provider.SetMarker(Player, marker);
                var repository = new ColorMarkersRepository();
                // A new repository that calls LoadAll gets the marker with the same Id from the
                // database.
                repository.LoadAll();

                Assert.Equal(marker.Id, repository.Get(Player).Id);
                Assert.Equal("tight reg", repository.Get(Player).Description);
                Assert.True(new ColorMarkersProvider(repository, new RegHelper()).GetMarker(Player, null).IsReg);

                // Setting a null marker deletes the stored one, and reloading the same repository
                // then finds nothing.
                provider.SetMarker(Player, null);
                repository.LoadAll();
                Assert.Null(repository.Get(Player));
            }
        }

        [Fact]
        public void PlayerWithoutMarkerIsRegByHisBaseStats()
        {
            using (var database = TestDatabase.CreateBuilt())
            {
                LargeObjectsTableHelper.CreateTableIfNotExists();
                var baseStats = new PlayersBaseStatsRepository();
                // This records MinHands hands in which the player had a VPIP opportunity,
                // voluntarily putting money in every fourth hand.
                for (var i = 0; i < RegHelper.MinHands; i++)
                    baseStats.UpdateBaseStats(new PlayerBaseStatsData { Nickname = Player.Nickname, VpipOpp = true, DidVpip = i % 4 == 0 }, Player.Room);
                baseStats.FlushChanges();
                // A second flush updates the player's row rather than adding one.
                baseStats.UpdateBaseStats(new PlayerBaseStatsData { Nickname = Player.Nickname, VpipOpp = true }, Player.Room);
                // This flush adds one hand to the row the first flush wrote, instead of adding a
                // second row.
                baseStats.FlushChanges();

                var loaded = new PlayersBaseStatsRepository();
                loaded.LoadInBackground();
                Workflow.RegisterInstance(loaded);
                var regHelper = new RegHelper();
                var provider = new ColorMarkersProvider(new ColorMarkersRepository(), regHelper);

                // The two flushes come back as one player with MinHands + 1 hands.
                Assert.Equal(RegHelper.MinHands + 1, loaded.GetBaseStats(Player).Hands);
                Assert.Equal(RegHelper.MinHands / 4, loaded.GetBaseStats(Player).VpipCases);
                // With no marker, the reg flag comes from the base stats alone. A player with no
                // stats is not a reg.
                Assert.True(provider.GetMarker(Player, null).IsReg);
                Assert.Null(provider.GetMarker(Player, null).Marker);
                Assert.False(provider.GetMarker(new NicknameRoom { Nickname = "new", Room = Rooms.PokerStars }, null).IsReg);
            }
        }
    }
}
