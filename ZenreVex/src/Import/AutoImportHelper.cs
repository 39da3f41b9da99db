/*
 * Imports hand histories into the database from the auto-import folders, from the side tracker
 * service or from a given directory, and archives folder files. File selection filters paths by
 * last write time and by the temp data path, and GetHandsToImportFromFile lazily yields
 * light-parsed hands from files not yet imported. ImportNewHands streams those hands through one
 * copy-in writer, skipping any already in the static set or the database. For each hand it clears
 * per-player caches, builds stats and publishes an event, then saves progress, widens the stored
 * date range and flushes repositories. The static set and flag are shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using Common;
using ZenreVex.Config;
using Common.CompositeEvents;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	public partial class AutoImportHelper
	{
		/// <summary>
		/// Any change of the ConfigAutoImport singleton resets the flag, but AutoImportedHands is
		/// never cleared here.
		/// </summary>
		static AutoImportHelper()
		{
			AutoImportedHands = new HashSet<long>();
			Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigAutoImport>>().Subscribe(_ => IsAtLeastOneHandAutoImported = false);
			
		}
		/// <summary>
		/// Keyed by game number alone, while the database check also uses the room. A number is
		/// added before its hand is written, so a hand that later throws is still skipped for the
		/// rest of the process.
		/// </summary>
		public static HashSet<long> AutoImportedHands;
		/// <summary>
		/// Set as soon as a hand passes the filters, even if writing or parsing it then fails.
		/// </summary>
		public static bool IsAtLeastOneHandAutoImported;
		readonly IRegHelper regHelper;
		readonly PlayersBaseStatsRepository baseStatsRepository;
		readonly PsdCache _psdCache;

		public int ImportFreshHandsFromFolders(TimeSpan freshFilesMaxAge)
		{
			// The chain is lazy: files are opened and parsed only as ImportNewHands enumerates
			// them.
			return ImportNewHands(GetHandsToImport(GetFreshFilesToAutoImport(freshFilesMaxAge)));
		}

		public int ImportNewHandsFromSideTracker()
		{
			// Null parse results are dropped by NotNull before import.
			return ImportNewHands(ConfigAutoImport.I.SideTrackerService.Value.GetNewHands().Select(x => ParseLightHelper.ParseLightOrCatch(x)).NotNull());
		}

		public int ImportNewHands(string directory)
		{
			// A missing directory imports nothing and returns 0.
			return Directory.Exists(directory) ? ImportNewHands(GetHandsToImport(HandsFromFilesProvider.GetHhFilesExcludingTempData(directory))) : 0;
		}

		public int ImportNewHands(IEnumerable<HandLightParseResult> handsLight)
		{
			var statsHelper = new BuildStatsHelper(Workflow.Get<PsdCache>());
			var importedHandsCount = 0;
			// The id is incremented before it is assigned, so with 100 hands stored the first new
			// hand gets id 101.
			var id = DatabaseService.GetHandsCount();
			var minDatePlayed = DateTime.MaxValue;
			var maxDatePlayed = DateTime.MinValue;
			using (var copyin = new SaveHandLightServiceCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
			{
				// The Where runs per item. A duplicate within one batch is caught by
				// AutoImportedHands, since hands written in this batch may not yet be visible to
				// the database check.
				foreach (var handLight in handsLight.NotNull().Where(x=> !AutoImportedHands.Contains(x.GameNumber) && !DatabaseService.DatabaseContainsHand(x.GameNumber, x.Room)))
				{
					try
					{
						// Breaking stops enumeration, so the current file's iterator never reaches
						// MarkFileAsImported.
						if (ApplicationHelper.IsShuttingDown) break;

						IsAtLeastOneHandAutoImported = true;
						AutoImportedHands.Add(handLight.GameNumber);
						copyin.Write(handLight);
						//считаем мин и макс даты в той же пачке 
						if (handLight.DatePlayed < minDatePlayed)
							minDatePlayed = handLight.DatePlayed ?? DateTime.Now;
						// A hand without DatePlayed compares false against both bounds and leaves
						// them unchanged.
						if (handLight.DatePlayed > maxDatePlayed)
							maxDatePlayed = handLight.DatePlayed ?? DateTime.Now;

						id++;
						//отчищаем кеш см методы ниже
						handLight.PlayersParseData.ForEach(x=>
						{
							//Стираем регхелпер кеш. Этим вызовом мы обновляем данные на странице статистики
							var regHelperCache = regHelper.Cast<RegHelper>();
							regHelperCache?.RemoveFromCache(x.Nickname.ToNicknameRoom(handLight.Room));
							//отчищаем кеш сгенерированных баз. Этим вызовом мы учитываем последние данные при следующей генерации базы для руки
							this.baseStatsRepository.UpdateBaseStats(x, handLight.Room);
						});
						
						LogSessions.AutoImport.LogString("Auto imported hh", handLight.HH.ToString());
						LogSessions.AutoImport.IncCounter("Autoimoprted hhs");
						// A null result leaves the hand written and recorded, but not counted in
						// importedHandsCount.
						var hand = Hand.FromHandHistory(handLight.HH, null, null, handLight.Room, false);
						if (hand != null)
						{
							hand.IdInDatabase = id;
							LogSessions.AutoImport.LogMessage("Entry1 #" + hand.GameNumber);
							statsHelper.HandleHand(hand, true);
							UnbuiltHandsProvider.IncreamentBuiltHandsCount();
							LogSessions.AutoImport.IncCounter("Autoimported hands");
							Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish(hand);
							importedHandsCount++;
						}
					}
					catch (HandProcessingException) {}
					catch (HandParsingException) { }
					catch (DataFatalException) { throw; }
					catch (Exception e) { LogSessions.AutoImport.LogExceptionUnique("in AutoImportHelper.ImportNewHands()", e); }
				}
			}
			//Помечаем время изменения бд для того чтобы перестроить ее но только один раз при следующих запросах
			statsHelper.SaveProgress();
			// сохраняем дату сыгранных рук для отображения рейндж при обновлении
			if (maxDatePlayed != DateTime.MinValue && DatabaseService.MaxDatePlayed < maxDatePlayed)
				DatabaseService.MaxDatePlayed = maxDatePlayed;
			// сохраняем дату сыгранных рук для быстрого определения игроков которые больше не встречаются
			if (minDatePlayed != DateTime.MaxValue && DatabaseService.MinDatePlayed > minDatePlayed)
				DatabaseService.MinDatePlayed = minDatePlayed;

			//отчищаем кеш см методы выше
			this.baseStatsRepository.FlushChanges();
			Workflow.Get<TournamentInfoRepository>().Save();
			
			// Counts only hands that were rebuilt and published, not every row written.
			return importedHandsCount;
		}

		/// <summary>
		/// Returns the parsed data even when the summary was already imported, and null when
		/// parsing fails.
		/// </summary>
		public TournamentSummaryParseData ImportTournamentSummary(string filePath)
		{
			var text = File.ReadAllText(filePath);
			var data = TournamentSummaryParseHelper.ParseOrCatch(text);
			if (data != null && !new TournamentSummaryDuplicatesService().IsImported(data.TournamentId, data.Room))
			{
				using (var copyIn = new SaveTournamentSummaryCopyIn(DatabaseService.GetIntValue(DatabaseService.ImportNumberKey)))
				{
					copyIn.Write(new TournamentSummarySaveData(data, text));
				}
				Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount();
				TournamentSummariesImportHelper.ImportSingleSummary(data, true);

				Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Publish(data);
			}
			return data;
		}

		public void Arhive()
		{
			// While side tracker import is active, nothing is archived.
			if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService != null)
			{
			}
			else if (ConfigAutoImport.I.EnableArchive)
			{
				// Archives every file under each existing folder recursively, with no temp data or
				// imported-state filter.
				ConfigAutoImport.I.AutoImportFolders
					.Where(Directory.Exists)
					.Distinct()
					.SelectMany(x => Directory.GetFiles(x, "*", SearchOption.AllDirectories))
					.ForEach(x => new ArchiveService().ArchiveFile(x, ConfigAutoImport.I.ArchiveDirectory, null, false));
			}
		}

		public void ArchiveFile(string file, FileStream fs, bool toLog=true)
		{
			if (ConfigAutoImport.I.EnableImportFromSideTracker && ConfigAutoImport.I.SideTrackerService != null)
			{
			}
			else if (ConfigAutoImport.I.EnableArchive)
			{
				new ArchiveService().ArchiveFile(file, ConfigAutoImport.I.ArchiveDirectory, fs, toLog);
			}
		}

		public IEnumerable<string> GetFilesToAutoImport()
		{
			// Unlike Arhive there is no Distinct, so a folder listed twice yields its files twice.
			return ConfigAutoImport.I.AutoImportFolders
					.Where(Directory.Exists)
					.SelectMany(HandsFromFilesProvider.GetHhFilesExcludingTempData);
		}

		public IEnumerable<string> GetOldFilesToArchive(TimeSpan? minAge)
		{
			var now = DateTime.Now;
			foreach (var file in GetFilesToAutoImport())
			{
				var fi = new FileInfo(file);
				var timeSpan = now - fi.LastWriteTime;
				// A null minAge yields nothing. With a minAge of 1 hour, a file written 90 minutes
				// ago is yielded.
				if (minAge != null && timeSpan >= minAge)
					yield return file;
			}
		}

		public IEnumerable<string> GetFreshFilesToAutoImport(TimeSpan? maxPeriod)
		{
			var now = DateTime.Now;
			foreach (var file in GetFilesToAutoImport())
			{
				var fi = new FileInfo(file);
				var timeSpan = now - fi.LastWriteTime;
				// This is the strict complement of the age test in GetOldFilesToArchive, so a file
				// is either fresh or old, never both. A null maxPeriod yields nothing.
				if (maxPeriod != null && timeSpan < maxPeriod)
					yield return file;
			}
		}

		public IEnumerable<HandLightParseResult> GetHandsToImport(IEnumerable<string> files)
		{
			return files.SelectMany(GetHandsToImportFromFile);
		}

		public IEnumerable<HandLightParseResult> GetHandsToImportFromFile(string file)
		{
			// A case-sensitive substring test on backslash-separated paths.
			if (IsFileContainsTempData(file)) yield break;
				
			if (!ImportedFilesService.IsFileImportedOrCatch(file, true))
			{
				var copy = false;
				foreach (var hand in HandsFromFilesProvider.GetHandsLightFromFile(file))
				{
					yield return hand;
					// This runs only after the consumer asks for the next hand, so a file with no
					// hands is never marked.
					copy = true;
				}
				if (copy)
				{
					ImportedFilesService.MarkFileAsImported(file);
				}
			}
		}

		public static bool IsFileContainsTempData(string file)
		{
			return file.Contains("\\History\\TempData\\");
		}
	}
}
