/*
 * Tests LockConfigHelper.LockConfig end to end. The test moves into a fresh working directory and
 * saves the same five entities of each of four types through SaveEntities. It also plants a stale
 * file in the pack folder, runs the lock twice with different options, and checks the output
 * through Out and LoadWritten. The current directory is process-wide state, so the class sits in a
 * collection that runs alone, and the finally block always restores the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using LockConfig;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Tests.LockConfig
{
    /// <summary>
    /// Tests that set the process's current directory run alone.
    /// </summary>
    [CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
    public class CurrentDirectoryCollection
    {
    }

    /// <summary>
    /// Locks a user's entities into a pack in a fresh current directory and loads the written files
    /// back as the program does. The code's folders are Windows paths (on Linux, names beside the
    /// current directory); the files in them are named as Directory.GetFiles gives them.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class LockConfigTests
    {
        /// <summary>
        /// Per type: a base one (a), a locked one (b), two with one Id (c, d) and another (e).
        /// </summary>
        private static void SaveEntities<T>(Func<T> create) where T : MultiEntity
        {
            // Writes one entity of T under T's absolute folder, named after the entity with T's
            // plain extension, carrying the given Id, base flag and pack id.
            void Save(string file, int id, bool isBase = false, string packId = null)
            {
                T entity = create();
                entity.Id = id;
                entity.Name = file;
                entity.IsBase = isBase;
                entity.PackId = packId;
                // The working directory is new, so T's folder has to exist before SaveObject
                // writes into it.
                DirectoryHelper.CreateIfNotExists(PathsProvider.GetAbsoluteDir<T>());
                new SaveLoadObjectProto().SaveObject(Path.Combine(PathsProvider.GetAbsoluteDir<T>(), file + PathsProvider.GetExtension<T>()), entity);
            }

            Save("a", 1, isBase: true);
            // The assertions expect a (base) and b (already in pack "3") to be left out of the
            // pack. They also expect only one of c and d, which share Id 4.
            Save("b", 2, packId: "3");
            Save("c", 4);
            Save("d", 4);
            Save("e", 5);
        }

        private static string Out<T>(string file, bool locked) where T : MultiEntity
        {
            // "Pro[7]" matches the PackName "Pro" and PackId "7" that both lock runs pass. The
            // locked flag picks the locked or the plain extension of T.
            return Path.Combine(Environment.CurrentDirectory + "\\Pro[7]" + PathsProvider.GetRelativeDir<T>(),
                file + (locked ? PathsProvider.GetExtensionLocked<T>() : PathsProvider.GetExtension<T>()));
        }

        /// <summary>
        /// Checks that only c or d (not both) and e were written, and loads e.
        /// </summary>
        private static T LoadWritten<T>(bool locked) where T : MultiEntity
        {
            Assert.False(File.Exists(Out<T>("a", locked)) || File.Exists(Out<T>("b", locked)));
            // Exclusive or: exactly one of the two entities with Id 4 must have been written.
            Assert.True(File.Exists(Out<T>("c", locked)) ^ File.Exists(Out<T>("d", locked)));
            T entity = LockedObjectHelper.DecryptAndLoad<T>(Out<T>("e", locked));
            Assert.Equal("e", entity.Name);
            // e was saved with no pack, so these values can only come from the lock options.
            Assert.Equal("7", entity.PackId);
            Assert.Equal("Pro", entity.PackName);
            return entity;
        }

        /// <summary>
        /// A popup of one page with one stats table of one cell.
        /// </summary>
        private static Popup NewPopup()
        {
            var table = new StatsTable { Cells = new List<StatsTableCell> { new StatsTableCell() } };
            return new Popup(new StatPage { StatPageItems = { new StatPageItem { Content = table } } });
        }

        private static bool AreDisplayOptionsHidden(Popup popup)
        {
            // Single throws unless the popup still has exactly one cell and one page item, and
            // both of them must carry the hidden flag.
            return popup.GetAllCells().Single().IsDisplayOptionsHidden && popup.GetAllStatPageItems().Single().IsDisplayOptionsHidden;
        }

        [Fact]
        public void LocksFiltersStatsAndProfilesIntoThePackWithAndWithoutRemoveIfNotPurchased()
        {
            // Kept so the finally block can return the process to where the other tests expect it.
            string oldDirectory = Environment.CurrentDirectory;
            string root = Path.Combine(Path.GetTempPath(), "lockconfig-" + Guid.NewGuid().ToString("N"));
            // The working directory is a subfolder of root, so output written beside it still
            // lands under root and is removed with it.
            Directory.CreateDirectory(Path.Combine(root, "cwd"));
            try
            {
                Environment.CurrentDirectory = Path.Combine(root, "cwd");
                SaveEntities(() => new Filter());
                SaveEntities(() => new ExpressionStat());
                SaveEntities(() => new HudProfile { Popup = NewPopup() });
                SaveEntities(() => new PopupProfile { Popup = NewPopup() });
                string stale = Path.Combine(Environment.CurrentDirectory + "\\Pro[7]", "stale");
                Directory.CreateDirectory(Path.GetDirectoryName(stale));
                // The lock must empty the pack folder first, as the assertion after the call
                // checks.
                File.WriteAllText(stale, "");

                LockConfigResult result = LockConfigHelper.LockConfig(new LockConfigOptions
                {
                    PackId = "7", PackName = "Pro", MaxBb = 50, MaxBuyIn = 20,
                    HideFiltersInEditor = true, HideAutoDescriptions = true, HideHudsPopupsInEditor = true,
                    HideDisplayOptionsInHudEditor = true
                });

                Assert.False(File.Exists(stale));
                // Two per type: one of c or d, plus e.
                Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { result.FiltersLocked, result.ExpressionStatsLocked, result.HudProfilesLocked, result.PopupProfilesLocked });
                Filter filter = LoadWritten<Filter>(true);
                // The MaxBb and MaxBuyIn options become villain limits in the filter's hand
                // options.
                Assert.Equal(50, filter.HandOptions[HandOptionParameters.VillainMaxBb]);
                Assert.Equal(20, filter.HandOptions[HandOptionParameters.VillainMaxBuyin]);
                Assert.True(filter.IsHiddenInEditor && filter.IsAutoDescriptionHidden);
                Assert.True(LoadWritten<ExpressionStat>(true).IsHiddenInEditor);
                // Without RemoveIfNotPurchased the profiles are saved plain.
                HudProfile hud = LoadWritten<HudProfile>(false);
                Assert.True(hud.IsHiddenInEditor && !hud.ShouldBeRemovedIfNotPurchased);
                // Hiding the whole profile goes before hiding its display options.
                Assert.False(hud.Popup.GetAllCells().Single().IsDisplayOptionsHidden);
                PopupProfile popup = LoadWritten<PopupProfile>(false);
                Assert.True(popup.IsHiddenInEditor && !popup.ShouldBeRemovedIfNotPurchased);
                // With RemoveIfNotPurchased off, no locked profile files may appear beside the
                // plain ones.
                Assert.False(File.Exists(Out<HudProfile>("e", true)) || File.Exists(Out<PopupProfile>("e", true)));

                // Second run into the same pack, without the hide, limit or hand options, but with
                // RemoveIfNotPurchased.
                result = LockConfigHelper.LockConfig(new LockConfigOptions
                {
                    PackId = "7", PackName = "Pro", RemoveIfNotPurchased = true, HideDisplayOptionsInHudEditor = true
                });

                Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { result.FiltersLocked, result.ExpressionStatsLocked, result.HudProfilesLocked, result.PopupProfilesLocked });
                filter = LoadWritten<Filter>(true);
                // None of the first run's limits or hide flags carry over, since each run starts
                // again from the saved entities.
                Assert.Empty(filter.HandOptions);
                Assert.False(filter.IsHiddenInEditor || filter.IsAutoDescriptionHidden);
                Assert.False(LoadWritten<ExpressionStat>(true).IsHiddenInEditor);
                hud = LoadWritten<HudProfile>(true);
                // Now that the profile itself is not hidden, its display options are hidden, and
                // the profile is written locked.
                Assert.True(hud.ShouldBeRemovedIfNotPurchased && !hud.IsHiddenInEditor && AreDisplayOptionsHidden(hud.Popup));
                popup = LoadWritten<PopupProfile>(true);
                Assert.True(popup.ShouldBeRemovedIfNotPurchased && AreDisplayOptionsHidden(popup.Popup));
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
                // Deleting root recursively also removes the pack folder and all written files.
                Directory.Delete(root, true);
            }
        }
    }
}
