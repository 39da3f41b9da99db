/*
 * Builds a locked copy of a pack in the working directory, under a folder named PackName[PackId].
 * It loads each filter, expression stat, HUD profile and popup profile from its source folder,
 * stamps it with the pack id and name plus the chosen flags, and writes it to the matching
 * subfolder. Filters and expression stats are always written encrypted under the locked extension.
 * HUD and popup profiles are encrypted only when RemoveIfNotPurchased is set. The per-type counts
 * come back in LockConfigResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Model;
using ClientServerCommon;
using static ZenreVex.PacksProvider;
using ZenreVex.Common;

namespace LockConfig
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
    
    public class LockConfigHelper
    {
        /// <summary>
        /// Runs four independent passes in a fixed order: filters, expression stats, HUD profiles,
        /// popup profiles. In each pass, a file is skipped when it loads as null, is a base object,
        /// is already locked, or has an Id already written earlier in the same pass.
        /// </summary>
        public static LockConfigResult LockConfig(LockConfigOptions options)
        {
            // With PackName "Alpha" and PackId "7" each folder is <cwd>\Alpha[7] followed directly
            // by the type's relative dir, with no separator added here.
            string filtersFolder = $"{Environment.CurrentDirectory}\\{options.PackName}[{options.PackId}]{PathsProvider.GetRelativeDir<Filter>()}";
            string expressionStatsFolder = $"{Environment.CurrentDirectory}\\{options.PackName}[{options.PackId}]{PathsProvider.GetRelativeDir<ExpressionStat>()}";
            string hudProfilesFolder = $"{Environment.CurrentDirectory}\\{options.PackName}[{options.PackId}]{PathsProvider.GetRelativeDir<HudProfile>()}";
            string popupProfilesFolder = $"{Environment.CurrentDirectory}\\{options.PackName}[{options.PackId}]{PathsProvider.GetRelativeDir<PopupProfile>()}";

            // Wiping the whole pack folder first means files from a previous run cannot survive.
            // Only the filters folder is created up front; the other output folders appear only
            // when a file is written into them.
            DirectoryHelper.DeleteIfExists($"{Environment.CurrentDirectory}\\{options.PackName}[{options.PackId}]");
            DirectoryHelper.CreateIfNotExists(filtersFolder);

            // Called once, before any object is loaded or serialized below.
            ModelModule.LoadProtoMetadata();

            int filtersLocked = 0;

            // Ids of filters already written, so a second file with the same Id is skipped. The
            // first one returned by Directory.GetFiles wins.
            HashSet<int> filtersContainsVillains = new HashSet<int>();
            
            // Searches recursively, and matches only files ending in the filter extension.
            foreach(string str in Directory.GetFiles(PathsProvider.GetAbsoluteDir<Filter>(), "*"+PathsProvider.GetExtension<Filter>(), SearchOption.AllDirectories))
            {
                Filter filter = new SaveLoadObjectProto().LoadObject<Filter>(str);

                if (filter == null || filter.IsBase || filter.IsLocked || filtersContainsVillains.Contains(filter.Id))
                    continue;

                filter.PackId = options.PackId;
                filter.PackName = options.PackName;

                // A null limit leaves HandOptions untouched, and a set limit is added as a villain
                // parameter.
                if (options.MaxBb.HasValue)
                    filter.HandOptions.Add(HandOptionParameters.VillainMaxBb, options.MaxBb.Value);
                if (options.MaxBuyIn.HasValue)
                    filter.HandOptions.Add(HandOptionParameters.VillainMaxBuyin, options.MaxBuyIn.Value);

                if (options.HideAutoDescriptions)
                    filter.IsAutoDescriptionHidden = true;

                if (options.HideFiltersInEditor)
                    filter.IsHiddenInEditor = true;

                // Maps the source path into filtersFolder while keeping its subfolders, and swaps
                // in the locked extension.
                string pathLocked = GetEncryptedFileName<Filter>(str, filtersFolder);

                // Recreates the source subfolder layout under the output folder.
                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(pathLocked));

                // The object is serialized to protobuf bytes, encrypted with the Key and IV
                // imported from PacksProvider, and written raw, replacing any existing file.
                File.WriteAllBytes(pathLocked, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(filter), Key, IV));
                filtersContainsVillains.Add(filter.Id);
                filtersLocked++;
            }

            // Each added Id counts as one locked stat, so this list's Count is reported as
            // ExpressionStatsLocked.
            List<int> expressionStatsContainsHero = new List<int>();

            foreach (string str in Directory.GetFiles(PathsProvider.GetAbsoluteDir<ExpressionStat>(), "*" + PathsProvider.GetExtension<ExpressionStat>(), SearchOption.AllDirectories))
            {
                ExpressionStat expressionStat = new SaveLoadObjectProto().LoadObject<ExpressionStat>(str);

                if (expressionStat == null || expressionStat.IsBase || expressionStat.IsLocked || expressionStatsContainsHero.Contains(expressionStat.Id))
                    continue;

                expressionStat.PackId = options.PackId;
                expressionStat.PackName = options.PackName;

                // This flag has no field of its own and follows HideFiltersInEditor.
                if (options.HideExpressionStatsInEditor)
                    expressionStat.IsHiddenInEditor = true;

                string pathLocked = GetEncryptedFileName<ExpressionStat>(str, expressionStatsFolder);

                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(pathLocked));

                File.WriteAllBytes(pathLocked, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(expressionStat), Key, IV));
                expressionStatsContainsHero.Add(expressionStat.Id);
            }



            int hudProfilesLocked = 0;

            HashSet<int> hudProfilesContainsStats = new HashSet<int>();

            foreach (string str in Directory.GetFiles(PathsProvider.GetAbsoluteDir<HudProfile>(), "*" + PathsProvider.GetExtension<HudProfile>(), SearchOption.AllDirectories))
            {
                HudProfile hudProfile = new SaveLoadObjectProto().LoadObject<HudProfile>(str);

                if (hudProfile == null || hudProfile.IsBase || hudProfile.IsLocked || hudProfilesContainsStats.Contains(hudProfile.Id))
                    continue;

                hudProfile.PackId = options.PackId;
                hudProfile.PackName = options.PackName;

                // Hiding the whole profile takes precedence, so display options are hidden per
                // cell and per stat page item only when the profile itself stays visible.
                if (options.HideHudsPopupsInEditor)
                    hudProfile.IsHiddenInEditor = true;
                else if (options.HideDisplayOptionsInHudEditor)
                {
                    hudProfile.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                    hudProfile.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                }
                
                // Only the folder part is remapped here, so the extension stays unchanged unless
                // the locked branch below swaps it.
                string pathLocked = str.Replace(PathsProvider.GetAbsoluteDir<HudProfile>(), hudProfilesFolder);

                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(pathLocked));

                // Only this branch marks the profile for removal and encrypts it. Otherwise it is
                // saved through SaveLoadObjectProto under the normal extension.
                if (options.RemoveIfNotPurchased)
                {
                    hudProfile.ShouldBeRemovedIfNotPurchased = true;
                    pathLocked = pathLocked.Replace(PathsProvider.GetExtension<HudProfile>(), PathsProvider.GetExtensionLocked<HudProfile>());
                    File.WriteAllBytes(pathLocked, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(hudProfile), Key, IV));
                }
                else
                {
                    new SaveLoadObjectProto().SaveObject(pathLocked, hudProfile);
                }
                    
                hudProfilesContainsStats.Add(hudProfile.Id);
                hudProfilesLocked++;
            }

            // Popup profiles follow exactly the same rules as HUD profiles above, with their own
            // duplicate-Id set and counter.
            int popupProfilesLocked = 0;

            HashSet<int> popupProfilesContainsStatPageItems = new HashSet<int>();

            foreach (string str in Directory.GetFiles(PathsProvider.GetAbsoluteDir<PopupProfile>(), "*" + PathsProvider.GetExtension<PopupProfile>(), SearchOption.AllDirectories))
            {
                PopupProfile popupProfile = new SaveLoadObjectProto().LoadObject<PopupProfile>(str);

                if (popupProfile == null || popupProfile.IsBase || popupProfile.IsLocked || popupProfilesContainsStatPageItems.Contains(popupProfile.Id))
                    continue;

                popupProfile.PackId = options.PackId;
                popupProfile.PackName = options.PackName;

                if (options.HideHudsPopupsInEditor)
                    popupProfile.IsHiddenInEditor = true;
                else if (options.HideDisplayOptionsInHudEditor)
                {
                    popupProfile.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                    popupProfile.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                }
                
                string pathLocked = str.Replace(PathsProvider.GetAbsoluteDir<PopupProfile>(), popupProfilesFolder);

                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(pathLocked));

                if (options.RemoveIfNotPurchased)
                {
                    popupProfile.ShouldBeRemovedIfNotPurchased = true;
                    pathLocked = pathLocked.Replace(PathsProvider.GetExtension<PopupProfile>(), PathsProvider.GetExtensionLocked<PopupProfile>());
                    File.WriteAllBytes(pathLocked, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(popupProfile), Key, IV));
                }
                else
                {
                    new SaveLoadObjectProto().SaveObject(pathLocked, popupProfile);
                }

                popupProfilesContainsStatPageItems.Add(popupProfile.Id);
                popupProfilesLocked++;
            }

            // Filters, HUD profiles and popup profiles are counted per written file. Expression
            // stats are counted as distinct written Ids.
            return new LockConfigResult()
            {
                FiltersLocked = filtersLocked,
                HudProfilesLocked = hudProfilesLocked,
                PopupProfilesLocked = popupProfilesLocked,
                ExpressionStatsLocked = expressionStatsContainsHero.Count
            };
        }

        /// <summary>
        /// Builds an output path by string replacement. For example, &lt;abs&gt;\sub\a&lt;ext&gt;
        /// with outputDir &lt;out&gt; becomes &lt;out&gt;\sub\a&lt;locked ext&gt;. Because Replace
        /// acts on every occurrence, matching text anywhere in the path is also rewritten.
        /// </summary>
        public static string GetEncryptedFileName<T>(string initialFileName, string outputDir)
            where T : MultiEntity
        {
            return initialFileName
                .Replace(PathsProvider.GetAbsoluteDir<T>(), outputDir)
                .Replace(PathsProvider.GetExtension<T>(), PathsProvider.GetExtensionLocked<T>());
        }
    }

    /// <summary>
    /// Options for one LockConfig run, which LockConfig applies the same way to every object of a
    /// type.
    /// </summary>
    public class LockConfigOptions
    {
        /// <summary>
        /// PackId and PackName are copied into each object and also form the output folder name.
        /// </summary>
        public string PackId;
        public string PackName;
        /// <summary>
        /// Null means no villain big-blind limit is added to filters.
        /// </summary>
        public double? MaxBb;
        /// <summary>
        /// Null means no villain buy-in limit is added to filters.
        /// </summary>
        public double? MaxBuyIn;
        /// <summary>
        /// Applies to both HUD and popup profiles, and overrides HideDisplayOptionsInHudEditor.
        /// </summary>
        public bool HideHudsPopupsInEditor;
        public bool HideFiltersInEditor;
        public bool HideDisplayOptionsInHudEditor;
        public bool HideAutoDescriptions;
        /// <summary>
        /// Switches HUD and popup profiles to encrypted output and sets
        /// ShouldBeRemovedIfNotPurchased on them.
        /// </summary>
        public bool RemoveIfNotPurchased;
        public bool HideExpressionStatsInEditor => HideFiltersInEditor;
    }

    /// <summary>
    /// Counts of objects written by one LockConfig run, one per type.
    /// </summary>
    public class LockConfigResult
    {
        public int FiltersLocked;
        public int PopupProfilesLocked;
        public int HudProfilesLocked;
        public int ExpressionStatsLocked;
    }
}
