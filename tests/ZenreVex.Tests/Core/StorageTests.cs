/*
 * Round-trips settings and entities through files in a temporary work directory. Settings objects
 * save themselves as protobuf under a Config folder, and Load returns the same instance when the
 * file is missing or unreadable. A Repository keeps one Name[Id].filter file per entity, while
 * LockedObjectHelper writes pack entities encrypted under a locked extension and picks decryption
 * by extension on load. The collection attribute stops these tests from running at the same time
 * as others in the CoreState collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Settings and entities saved as protobuf files, and encrypted pack files.
    /// </summary>
    [Collection("CoreState")]
    public class StorageTests
    {
        [Fact]
        public void SettingsAreSavedInTheConfigFolderAndLoadBack()
        {
            using (new CoreHands.TempWorkDir())
            {
                new ConfigStatsBuilding { AutoHeroIsFishOr1RegLeft = true, MaxBreakDuringSessionMin = 30, ExcludePlayMoneyHandsFromStats = true }.Save();

                // The settings file is named after the type, ConfigStatsBuilding.cg, and sits in a
                // Config folder under the current directory.
                Assert.True(File.Exists(Environment.CurrentDirectory + "\\Config\\ConfigStatsBuilding.cg"));
                ConfigStatsBuilding loaded = new ConfigStatsBuilding().Load();
                Assert.Equal((true, 30, true), (loaded.AutoHeroIsFishOr1RegLeft, loaded.MaxBreakDuringSessionMin, loaded.ExcludePlayMoneyHandsFromStats));
            }
        }

        [Fact]
        public void MissingOrUnreadableSettingsFileKeepsTheDefaults()
        {
            using (new CoreHands.TempWorkDir())
            {
                var defaults = new ConfigStatsBuilding { MaxBreakDuringSessionMin = 5 };
                // Assert.Same shows that, with no file present, Load hands back the very instance
                // it was called on, so defaults set beforehand stay in place.
                Assert.Same(defaults, defaults.Load());

                Directory.CreateDirectory(Environment.CurrentDirectory + "\\Config");
                // Bytes that aren't a valid saved settings file must not throw either; Load still
                // returns the same instance.
                File.WriteAllBytes(defaults.Path, new byte[] { 0xFF, 0xFF, 0xFF });
                Assert.Same(defaults, defaults.Load());
            }
        }

        private static Filter StealFilter(int id, string name, string packId = null)
        {
            // Starts from a complete filter built for a required stat and overwrites only its id,
            // name and pack id, so tests get a realistic filter whose identity they choose.
            Filter filter = RequiredStatsBuilder.Build(RequiredStats.FoldToStealBBvsBTN).Filter;
            (filter.Id, filter.Name, filter.PackId) = (id, name, packId);
            return filter;
        }

        /// <summary>
        /// Builds a compact fingerprint of a filter, used to compare filters across save and load.
        /// It holds the filter's identity plus the type, positions and parameter count of every
        /// action in the first row of its first street.
        /// </summary>
        private static string Describe(Filter x) =>
            $"{x.Id} {x.Name} {x.PackId} " + string.Join(";", x.Streets[0].ActionRows[0].Actions.Select(a => $"{a.Type} {a.Positions} {a.Pars.Count}"));

        [Fact]
        public void FiltersAreSavedOneFilePerEntityAndLoadBackByName()
        {
            using (var work = new CoreHands.TempWorkDir())
            {
                string dir = Path.Combine(work.Root, "filters");
                var filters = new Repository<Filter>(dir);
                Filter steal = StealFilter(7, "Steal");
                filters.AddObject(steal);
                filters.SaveObject(steal);
                filters.AddObject(StealFilter(8, "Other"));
                filters.SaveObject(filters.GetById(8));
                steal.Name = "Fold to steal";
                // Renaming and saving again replaces the old file: the listing below has only Fold
                // to steal[7].filter and no Steal[7].filter.
                filters.SaveObject(steal);
                // This file has the right name pattern but unreadable content, to show that the
                // repository skips it on load.
                File.WriteAllText(Path.Combine(dir, "broken[9].filter"), "not protobuf");

                Assert.Equal(new[] { "Fold to steal[7].filter", "Other[8].filter", "broken[9].filter" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal));
                var loaded = new Repository<Filter>(dir);
                // A new repository on the same folder loads both good filters, with the new name,
                // and leaves out the broken file.
                Assert.Equal(new[] { Describe(steal), Describe(filters.GetById(8)) }, loaded.ListObjects.OrderBy(x => x.Id).Select(Describe));

                // Removing through the repository also deletes the entity's file.
                loaded.RemoveAndDeleteObject(loaded.GetById(8));
                Assert.False(File.Exists(Path.Combine(dir, "Other[8].filter")));
            }
        }

        [Fact]
        public void PackEntityIsSavedEncryptedAndDecryptedByItsExtension()
        {
            using (var work = new CoreHands.TempWorkDir())
            {
                Filter pack = StealFilter(7, "Steal", "pack-1");
                // The locked file keeps the Name[Id] pattern but ends in filterlocked.
                string locked = LockedObjectHelper.SaveLockedEntity(pack, Path.Combine(work.Root, "pack"));
                string plain = Path.Combine(work.Root, "plain" + PathsProvider.GetExtension<Filter>());
                new SaveLoadObjectProto().SaveObject(plain, pack);

                Assert.EndsWith("\\Steal[7].filterlocked", locked);
                // The locked bytes differ from a plain protobuf save of the same filter.
                Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(locked));
                Assert.Equal(Describe(pack), Describe(LockedObjectHelper.DecryptAndLoad<Filter>(locked)));
                // DecryptAndLoad still reads a plain file, so the extension, not the content,
                // decides whether it decrypts.
                Assert.Equal(Describe(pack), Describe(LockedObjectHelper.DecryptAndLoad<Filter>(plain)));

                File.Copy(plain, plain + "locked");
                // A plain file given the locked extension fails decryption with a
                // CryptographicException instead of loading.
                Assert.ThrowsAny<CryptographicException>(() => LockedObjectHelper.DecryptAndLoad<Filter>(plain + "locked"));
                // A missing locked file raises FileNotFoundException, while an existing one loads
                // back the same filter.
                Assert.Throws<FileNotFoundException>(() => LockedObjectHelper.LoadLockedEntity<Filter>(locked + "-missing"));
                Assert.Equal(Describe(pack), Describe(LockedObjectHelper.LoadLockedEntity<Filter>(locked)));
            }
        }
    }
}
