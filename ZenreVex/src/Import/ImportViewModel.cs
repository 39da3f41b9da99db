/*
 * Runs the import screen's workflow, which has two phases: a light import that loads hand
 * histories into the database, followed by a statistics build over hands and tournament summaries
 * that are not yet built. Hands can come from a chosen directory, from chosen files, or from
 * another tracker's database. Each source passes the same profile and consistency checks and then
 * moves into the shared build phase. A single CancellationTokenSource covers both phases, so one
 * Stop cancels the whole run. The bindable flags also drive the commands' CanExecute checks, and
 * RecalculateControlFieldsAfterImport sets them again from the database once a run ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using ZenreVex.Common.Extensions;

namespace ZenreVex.Import
{
	public partial class ImportViewModel : ObservableObject
	{
		#region Private fields

		/// <summary>
		/// When true, changing ImportPeriod still updates the bound value but is not written to
		/// ConfigImport.
		/// </summary>
		private bool _moreThanOneDatabase;
		/// <summary>
		/// Set only while the directory scan in ImportFromDirectoryExecute runs; every CanExecute
		/// check returns false during that time.
		/// </summary>
		private bool _isSearchingFiles;
		/// <summary>
		/// These four fields hold the backing delegates for the custom events below. The code calls
		/// them directly without a null check, so each event needs a subscriber before the path
		/// that raises it runs.
		/// </summary>
		private Action _firstLightImportStartedHandler;
		private Action _notFirstLightImportStartedHandler;
		private Action _buildStatsAfterLightImportStartedHandler;
		private Action _buildStatsWithoutLightImportStartedHandler;

		/// <summary>
		/// The most recent run replaces this static source, and StopCommand cancels whichever
		/// source is current, which means only the latest run can be stopped.
		/// </summary>
		public static CancellationTokenSource _cancellationTokenSource;

		private ProgressViewModel _buildStatsProgress;
		private ProgressViewModel _lightImportProgress;
		private bool _isStatsBuilt;
		/// <summary>
		/// Starts as true, but the setter subscribes to auto-import events only when the value
		/// changes, so the starting value by itself subscribes nothing.
		/// </summary>
		private bool _isDatabaseEmpty = true;
		private bool _isImporting;
		private bool _hasBuiltStatistics;
		private bool _isImportCompleted;
		private string _lightImportProgressResult;
		private string _buildStatsProgressResult;
		private bool _isStopped;
		private bool _isLightImporting;
		private bool _isBuildingStatistics;
		private bool _allowStopCommand;
		private string _importPeriod;
		private List<string> _availablePeriods;

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetImportPeriodName(int monthsCount)
		{
			// Combines localized roots with suffixes that depend on the count. For monthsCount 3
			// it gives LastRoot plus its suffix for 3, then "3", then the lowercased MonthRoot
			// plus its suffix for 3.
			return string.Format("{0}{1} {2} {3}{4}",
				Properties.Common.LastRoot,
				LanguageHelper.GetNumericSuffix(monthsCount, NumericStringKeys.Last, ConfigLanguage.I.Language),
				monthsCount,
				Properties.Common.MonthRoot.ToLower(),
				LanguageHelper.GetNumericSuffix(monthsCount, NumericStringKeys.Months, ConfigLanguage.I.Language));
		}

		#region events

		public event Action FirstLightImportStarted
		{
			// Lock-free add. The code reads the current delegate, builds the combined one and
			// swaps it in only if the field has not changed. If another thread changed it first,
			// the loop retries with the new value.
			add
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _firstLightImportStartedHandler;
					Action newValue = (Action) Delegate.Combine(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _firstLightImportStartedHandler, value: newValue, comparand: initialValue);
				}
				while (initialValue != wasValue);
			}
			// Lock-free remove with the same compare-and-retry loop as add, so concurrent add and
			// remove calls do not lose each other's changes.
			remove
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _firstLightImportStartedHandler;
					Action newValue = (Action) Delegate.Remove(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _firstLightImportStartedHandler, newValue, initialValue);
				}
				while (initialValue != wasValue);
			}
		}

		public event Action NotFirstLightImportStarted
		{
			add
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _notFirstLightImportStartedHandler;
					Action newValue = (Action) Delegate.Combine(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _notFirstLightImportStartedHandler, value: newValue, comparand: initialValue);
				}
				while (initialValue != wasValue);
			}
			remove
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _notFirstLightImportStartedHandler;
					Action newValue = (Action) Delegate.Remove(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _notFirstLightImportStartedHandler, newValue, initialValue);
				}
				while (initialValue != wasValue);
			}
		}

		public event Action BuildStatsAfterLightImportStarted
		{
			add
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _buildStatsAfterLightImportStartedHandler;
					Action newValue = (Action) Delegate.Combine(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _buildStatsAfterLightImportStartedHandler, value: newValue, comparand: initialValue);
				}
				while (initialValue != wasValue);
			}
			remove
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _buildStatsAfterLightImportStartedHandler;
					Action newValue = (Action)Delegate.Remove(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _buildStatsAfterLightImportStartedHandler, newValue, initialValue);
				}
				while (initialValue != wasValue);
			}
		}

		public event Action BuildStatsWithoutLightImportStarted
		{
			add
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _buildStatsWithoutLightImportStartedHandler;
					Action newValue = (Action)Delegate.Combine(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _buildStatsWithoutLightImportStartedHandler, value: newValue, comparand: initialValue);
				}
				while (initialValue != wasValue);
			}
			remove
			{
				Action initialValue, wasValue;
				do
				{
					initialValue = _buildStatsWithoutLightImportStartedHandler;
					Action newValue = (Action)Delegate.Remove(initialValue, value);
					wasValue = Interlocked.CompareExchange(ref _buildStatsWithoutLightImportStartedHandler, newValue, initialValue);
				}
				while (initialValue != wasValue);
			}
		}

		#endregion

		#region Public fields

		public ProgressViewModel BuildStatsProgress
		{
			get { return _buildStatsProgress; }
			set
			{
				_buildStatsProgress = value;
				RaisePropertyChanged();
			}
		}

		public ProgressViewModel LightImportProgress
		{
			get { return _lightImportProgress; }
			set
			{
				_lightImportProgress = value;
				RaisePropertyChanged();
			}
		}

		public bool IsStatsBuilt
		{
			get { return _isStatsBuilt; }
			set
			{
				_isStatsBuilt = value;
				RaisePropertyChanged();
			}
		}

        public bool IsDatabaseEmpty
        {
            get { return _isDatabaseEmpty; }
            set
            {
                // Only a real change does anything. Assigning the same value neither touches the
                // subscriptions nor raises PropertyChanged.
                if (value != _isDatabaseEmpty)
                {
                    _isDatabaseEmpty = value;
                    // While the database is empty, auto-imported hands and summaries are watched
                    // so the screen can notice the first data arriving without a manual import.
                    if (value)
                    {
                        Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
                        Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Subscribe(OnTournamentSummaryAutoImported);
                    }
                    else
                    {
                        Workflow.EventAggregator.GetEvent<HandAutoImported>().Unsubscribe(OnHandAutoImported);
                        Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Unsubscribe(OnTournamentSummaryAutoImported);
                    }

                    RaisePropertyChanged();
                }
            }
        }

		/// <summary>
		/// One auto-imported hand is enough to mark the database as non-empty. That assignment
		/// unsubscribes this handler and its sibling, so they fire only until the first arrival.
		/// </summary>
		private void OnHandAutoImported(Hand hand)
		{
			IsDatabaseEmpty = false;
			HasBuiltStatistics = true;
		}

		/// <summary>
		/// Does the same for tournament summaries: the first one flips IsDatabaseEmpty, which ends
		/// both auto-import subscriptions.
		/// </summary>
		private void OnTournamentSummaryAutoImported(TournamentSummaryParseData parseData)
		{
			IsDatabaseEmpty = false;
			HasBuiltStatistics = true;
		}

		public bool IsImporting
		{
			get { return _isImporting; }
			set
			{
				_isImporting = value;
				RaisePropertyChanged();
			}
		}

		public bool HasBuiltStatistics
		{
			get { return _hasBuiltStatistics; }
			set
			{
				_hasBuiltStatistics = value;
				RaisePropertyChanged();
			}
		}

		public bool IsImportCompleted
		{
			get { return _isImportCompleted; }
			set
			{
				_isImportCompleted = value;
				RaisePropertyChanged();
			}
		}

		public string LightImportProgressResult
		{
			get { return _lightImportProgressResult; }
			set
			{
				_lightImportProgressResult = value;
				RaisePropertyChanged();
			}
		}

		public string BuildStatsProgressResult
		{
			get { return _buildStatsProgressResult; }
			set
			{
				_buildStatsProgressResult = value;
				RaisePropertyChanged();
			}
		}

		public bool IsStopped
		{
			get { return _isStopped; }
			set
			{
				_isStopped = value;
				RaisePropertyChanged();
			}
		}

		public bool IsLightImporting
		{
			get { return _isLightImporting; }
			set
			{
				_isLightImporting = value;
				RaisePropertyChanged();
			}
		}

		public bool IsBuildingStatistics
		{
			get { return _isBuildingStatistics; }
			set
			{
				_isBuildingStatistics = value;
				RaisePropertyChanged();
			}
		}

		public bool AllowStopCommand
		{
			get { return _allowStopCommand; }
			set
			{
				_allowStopCommand = value;
				RaisePropertyChanged();
			}
		}

		public string ImportPeriod
		{
			get { return _importPeriod; }
			set
			{
				// Saves the choice as its position in AvailableImportPeriods, so index 0 means no
				// date limit to MinDatePlayedToImport. The value is saved only when it changes and
				// only when there is not more than one database.
				if (value != _importPeriod && !_moreThanOneDatabase)
				{
					ConfigImport.I.LastMonthsToImport = AvailableImportPeriods.IndexOf(value);
					ConfigImport.I.Save();
				}

				_importPeriod = value;
				RaisePropertyChanged();
			}
		}

		public DateTime MinDatePlayedToImport
		{
			get
			{
				// A stored value of 0 means no filtering. DateTime.MinValue serves as that marker,
				// and BuildStatsAsync compares against it.
				if (ConfigImport.I.LastMonthsToImport == 0)
					return DateTime.MinValue;

				// Computed from the current time on every read. For example, a stored value of 3
				// read on the 15th gives the 15th of the month three months earlier.
				return DateTime.Now.AddMonths(-ConfigImport.I.LastMonthsToImport);
			}
		}

		public List<string> AvailableImportPeriods
		{
			get { return _availablePeriods; }
			set { _availablePeriods = value; }
		}

		#endregion
		#region Init

		private void InitCommands()
		{
			ImportFromDirectoryCommand = new RelayCommand(ImportFromDirectoryExecute, ImportFromCommandCanExecute);
			ImportFromFilesCommand = new RelayCommand(ImportFromFilesExecute, ImportFromFilesCanExecute);
			ClearStatsCommand = new RelayCommand(ClearStatsExecute, ClearStatsCanExecute);
			BuildStatsCommand = new RelayCommand(BuildStatsCommandExecute, BuildStatsCommandCanExecute);
			// Cancels whichever run last replaced the static token source.
			StopCommand = new RelayCommand(() => _cancellationTokenSource.Cancel(), StopCanExecute);
		}

		#endregion
		#region API

		public ICommand ImportFromDirectoryCommand { get; set; }
		public ICommand ImportFromFilesCommand { get; set; }
		public ICommand ImportFromSideDatabaseCommand
		{
			// Creates a new RelayCommand on every read instead of caching one like the other
			// commands.
			get { return new RelayCommand(ImportFromSideDatabaseExecute, ImportFromSideDatabaseCanExecute); }
		}
		public ICommand BuildStatsCommand { get; set; }
		public ICommand ClearStatsCommand { get; set; }
		public ICommand StopCommand { get; set; }

		#endregion
		#region Private methods

		#region Commands

		[MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromDirectoryExecute()
		{
            // Short-circuit order: the profile dialog comes first, and the database and statistics
            // consistency prompts appear only if every earlier check passed.
            if (!ImportProfilesDialogService.ShowDialogIfRequired() || !IsDatabaseConsistentWarning() || !IsStatsConsistentWarning())
                return;

            // A cancelled directory dialog returns null, and the method then ends without changing
            // any state.
            var dir = await Task<string>.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseDirectory(null));
			if(dir == null)
				return;

            string[] files = null;
            var allowLightImport = false;

			try
			{
                // This flag disables every command while the recursive scan runs, and the finally
                // block clears it again whether the scan succeeds or throws.
                _isSearchingFiles = true;
                files = await Task.Run(() => Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                // Any single file in a supported hand-history format is enough to start the
                // import. The whole unfiltered file list is passed on and filtered by extension
                // later.
                allowLightImport = await Task.Run(() => files.Any(HhFileFormatHelper.HasSupportedHhFileFormat));
			}
			catch (Exception e)
			{
				// On failure the exception is logged, allowLightImport stays false and nothing is
				// imported.
				LogSessions.Import.LogException("in ImportViewModel.ImportFromDirectoryExecute", e);
			}
			finally
			{
				_isSearchingFiles = false;
			}

			if (allowLightImport)
			{
				// The new token source is stored in the static field before the import starts, so
				// StopCommand cancels this run.
				await ImportLightAndBuildStatsAsync(dir, (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport, files);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromFilesExecute()
		{
		    if (!ImportProfilesDialogService.ShowDialogIfRequired() || !IsDatabaseConsistentWarning() || !IsStatsConsistentWarning())
		        return;

            var files = await Task.Factory.StartNew(() => Workflow.Get<IFileDialogs>().ChooseFiles(true, null));
			// A null or empty selection ends the command before a token source is created.
			if (files != null && files.Any())
			{
				await ImportLightFromFilesAsync(files.WithHandHistoryFilesExtensions(), (_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public async void ImportFromSideDatabaseExecute()
		{
            if (!ImportProfilesDialogService.ShowDialogIfRequired() || !IsDatabaseConsistentWarning() || !IsStatsConsistentWarning())
                return;

            // Reuses the saved side-server connection when there is one; otherwise it starts the
            // dialog from a blank connection.
            var result = Workflow.Get<IDatabaseDialogService>().ShowDialog(ConfigAutoImport.I.SideServerConnection ?? new ServerConnection(),
				DatabaseTypesHelper.AllDatabaseTypes, null, false, false, new DatabaseFilterImport());

			// Proceeds only when the dialog returned a connection and a database name that is not
			// blank.
			if (result != null && result.ServerConnection != null && !string.IsNullOrWhiteSpace(result.DatabaseName))
			{
				await ImportFromSideDatabaseAsync(result.ServerConnection, result.DatabaseName, MinDatePlayedToImport, (_cancellationTokenSource = new CancellationTokenSource()).Token);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public async void BuildStatsCommandExecute()
		{
            if (!ImportProfilesDialogService.ShowDialogIfRequired() || !IsDatabaseConsistentWarning() || !IsStatsConsistentWarning())
                return;

            // Raises the build-only event before the build starts. Unlike the light-import paths,
            // this path skips the light-import started events.
            _buildStatsWithoutLightImportStartedHandler();
            await BuildStatsAsync((_cancellationTokenSource = new CancellationTokenSource()).Token, MinDatePlayedToImport);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
	    private bool IsDatabaseConsistentWarning()
	    {
	        // A database already marked consistent skips the prompt.
	        if (DatabaseService.IsHandHistoryConstistent)
	            return true;

	        // An empty database cannot hold inconsistent hands, so the flag is set to avoid asking
	        // again.
	        if (DatabaseService.IsDatabaseEmpty())
	        {
	            DatabaseService.IsHandHistoryConstistent = true;
	            return true;
	        }

	        var result = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(MainWindow.LighImportConsistencyWarning, false);
	        // Only Yes continues, while No and Cancel both stop the command.
	        return result == MessageBoxResult.Yes;
	    }

	    [MethodImpl(MethodImplOptions.NoInlining)]
	    private bool IsStatsConsistentWarning()
	    {
	        // The same pattern for statistics: a consistent flag returns at once, and no built
	        // hands means the flag is set without a prompt.
	        if (DatabaseService.IsPlayersPdiConsistent)
	            return true;

	        var unbuiltHandsProvider = new UnbuiltHandsProvider();
	        if (!unbuiltHandsProvider.HasBuiltHands())
	        {
	            DatabaseService.IsPlayersPdiConsistent = true;
	            return true;
	        }

	        // Only a Yes answer lets the command go on.
	        var result = Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(MainWindow.BuildStatsConsistencyError, true);
	        return result == MessageBoxResult.Yes;
	    }

        #endregion
        #region Import

        /// <remarks>
        /// if <paramref name="files"/> include HH files from multiple directories - <paramref name="directory"/> is ignored and required only for configuration saving
        /// </remarks>
        /// <param name="directory">NOT NULL, importing directory</param>
        /// <param name="minDatePlayed">start date of hand to import, DateTime.MinValue for no date filtering</param>
        /// <param name="files">if null, will be automatically detected from <paramref name="directory"/></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private async Task ImportLightAndBuildStatsAsync(string directory, CancellationToken cancellationToken, DateTime minDatePlayed, string[] files = null)
		{
            // The directory is saved before import even when files are given from several
            // directories, as the remarks allow.
            ConfigImport.I.LastImportDirectory = directory;
            ConfigImport.I.Save();

            await ImportLightFromFilesAsync(
                files.WithHandHistoryFilesExtensions() ?? HandsFromFilesProvider.GetHhFiles(directory),
                cancellationToken, minDatePlayed);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task ImportFromSideDatabaseAsync(ServerConnection sc, string databaseName, DateTime minDatePlayed, CancellationToken cancellationToken)
        {
            // The observer is created and the start notification sent before the tracker service
            // is obtained, so the progress display is already visible while the connection is set
            // up.
            var lightImportObserver = new LightImportObserver(0);
            NotifyObserversAboutLightImportStarted(lightImportObserver);

            // Returns a service for the other tracker's database, and the next call maps that
            // service to a tracker name for the telemetry event.
            var iSideTrackerDbService = await Task.Factory.StartNew(() => SideTrackersHelper.GetSideTrackerService(sc, databaseName));

            Telemetric.Main.TrackEvent(TeleEvents.ImportFromSideDatabaseStarted, new Dictionary<string, string>
             {
                {TeleProperties.SideTrackerDatabase, SideTrackersHelper.GetSideTracker(iSideTrackerDbService)}
             });

            // IMPORT
            await Task.Factory.StartNew(() => ImportHelper.ImportLightFromHh(iSideTrackerDbService.GetAllHands(minDatePlayed), cancellationToken, lightImportObserver, minDatePlayed));
            // Passes the same token and date on, so a Stop during light import prevents the build
            // and a Stop during the build ends it.
            await BuildStatsAfterLightImportAsync(lightImportObserver, cancellationToken, minDatePlayed);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ImportLightFromFilesAsync(IEnumerable<string> files, CancellationToken cancellationToken, DateTime minDatePlayed)
		{
            // A null list is logged and the method returns before any flags, events or progress
            // change.
            if (files == null)
            {
                LogSessions.Import.LogErrorUnqiue($"{nameof(files)} == null in {nameof(ImportLightFromFilesAsync)}", null, Level.Warning);
                return;
            }

            // IMPORT

            var lightImportObserver = new LightImportObserver(0);
            NotifyObserversAboutLightImportStarted(lightImportObserver);
            // This counts by enumerating the files once in a background task, and the import later
            // enumerates them again.
            lightImportObserver.FilesToImportCount = await Task.Run(() => files.Count());
            // Leaves progress-less mode once the total is known, so that progress can be reported
            // against FilesToImportCount.
            lightImportObserver.PerformingProgresslessOperation = false;
            await Task.Factory.StartNew(() => ImportHelper.ImportLightFromFiles(files, cancellationToken, lightImportObserver, minDatePlayed));
            await BuildStatsAfterLightImportAsync(lightImportObserver, cancellationToken, minDatePlayed);
        }

        /// <summary>
        /// Sets up the shared start of a light import: it raises the right event, publishes
        /// ManualImportStarted, sets the flags and progress view, and waits for the players' base
        /// stats before the import begins.
        /// </summary>
        private void NotifyObserversAboutLightImportStarted(LightImportObserver lightImportObserver)
		{
			// Uses the value from before this import to choose between the first-import event and
			// the later-import event.
			if (IsDatabaseEmpty)
			{
				_firstLightImportStartedHandler();
			}
			else
			{
				_notFirstLightImportStartedHandler();
			}

			Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
			IsLightImporting = true;
			PrepareControlFieldsForStart();

			LightImportProgress = new ProgressViewModel(lightImportObserver);

            // The description has to be set before OnOperationChanged so the change reports the
            // right text.
            lightImportObserver.OnPreviewStarted();
            lightImportObserver.PerformingProgresslessOperation = true;
            lightImportObserver.CurrentOperationDescription = MainWindow.LoadingPlayersBaseStats;
            lightImportObserver.OnOperationChanged();
            // Blocks here until the players' base stats have loaded, and the loading description
            // stays visible during the wait.
            Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();
            lightImportObserver.CurrentOperationDescription = MainWindow.LoadingHandHistoriesIntoDb;
            lightImportObserver.OnOperationChanged();

            lightImportObserver.OnStarted();
        }

        #region Build stats

		[MethodImpl(MethodImplOptions.NoInlining)]
        private async Task BuildStatsAfterLightImportAsync(LightImportObserver lightImportObserver, CancellationToken cancellationToken, DateTime minDatePlayed)
        {
            // Records the light-import summary before the build phase replaces the progress.
            // Elapsed time is shown as hh:mm:ss, for example 00:02:15.
            LightImportProgressResult = $"{MainWindow.LoadingHandHistories}: {lightImportObserver.ProgressDetails}, {lightImportObserver.ElapsedTime:hh\\:mm\\:ss}";
            IsLightImporting = false;

            // A cancelled light import skips the build completely: it clears the build result,
            // marks the run stopped and recomputes flags from the database.
            if (cancellationToken.IsCancellationRequested)
            {
                BuildStatsProgressResult = null;
                IsStopped = true;
                IsImporting = false;
                RecalculateControlFieldsAfterImport();
                // Asks WPF to query CanExecute again so the buttons reflect the reset flags.
                CommandManager.InvalidateRequerySuggested();
#pragma warning disable CS4014
                // The stopped event is published in a task that is not awaited, so this method
                // returns without waiting for subscribers.
                Task.Factory.StartNew(() =>
                    Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
#pragma warning restore CS4014
            }
            else
            {
                // Raises the follow-on event and then builds statistics with the same token and
                // minimum date.
                _buildStatsAfterLightImportStartedHandler();
                await BuildStatsAsync(cancellationToken, minDatePlayed);
            }
        }

        private void ClearStatsExecute()
		{
			// Only a Yes answer clears statistics; any other answer leaves everything unchanged.
			if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(MainWindow.AreYouSureClearStats, false) != MessageBoxResult.Yes)
				return;

			UnbuiltHandsProvider.ClearAllStatistics();
			// Recalculation after clearing typically makes IsStatsBuilt false and
			// HasBuiltStatistics false when no summaries are built.
			RecalculateControlFieldsAfterImport();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareControlFieldsForStart()
		{
			// Resets the run flags at the start of each phase. IsImportCompleted goes false here,
			// and only a build that was not cancelled sets it true again.
			IsImporting = true;
			IsStopped = false;

			IsImportCompleted = false;
		}

		/// <summary>
		/// Derives the screen's state from the database and not from the run that just ended, so
		/// the flags are right after a stop, a clear or a finished build.
		/// </summary>
		private void RecalculateControlFieldsAfterImport()
		{
			var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
		    var unbuiltTournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();
            IsDatabaseEmpty = DatabaseService.IsDatabaseEmpty();
			// True only for a non-empty database with no unbuilt hands and no unbuilt summaries.
			// For example, 100 hands that are all built and no pending summaries give true, which
			// disables BuildStatsCommand.
			IsStatsBuilt = !IsDatabaseEmpty && !unbuiltHandsProvider.HasUnbuiltHands() && !unbuiltTournamentSummariesProvider.HasAnyUnbuiltSummaries();
			HasBuiltStatistics = unbuiltHandsProvider.HasBuiltHands() || unbuiltTournamentSummariesProvider.HasAnyBuiltSummary();
			// This only lowers IsImportCompleted, when the statistics are incomplete, and never
			// sets it to true.
			if (IsImportCompleted)
			{
				IsImportCompleted = IsStatsBuilt;
			}
		}

		#endregion
		#region CanExecute

		private bool ImportFromCommandCanExecute()
		{
			return !_isSearchingFiles;
		}

		private bool ImportFromFilesCanExecute()
		{
			return !_isSearchingFiles;
		}

		private bool ClearStatsCanExecute()
		{
		    // Clearing needs statistics that exist, a non-empty database and no active import or
		    // scan.
		    return !IsImporting && HasBuiltStatistics && !IsDatabaseEmpty && !_isSearchingFiles;
		}

		private bool BuildStatsCommandCanExecute()
		{
		    // Building is offered only when the database holds data that is still unbuilt and
		    // nothing else is running.
		    return !IsImporting && !IsDatabaseEmpty && !IsStatsBuilt && !_isSearchingFiles;
        }

		private bool StopCanExecute()
		{
		    // Stop is enabled only during a run and not while AllowStopCommand is false, as it is
		    // during a date-limited hand count.
		    return IsImporting && AllowStopCommand && !_isSearchingFiles;
		}

		private bool ImportFromSideDatabaseCanExecute()
		{
			return !_isSearchingFiles;
		}

		#endregion
	    #region Build Stats

	    /// <summary>
	    /// Will build unbuilt hands and tournaments summaries in db.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task BuildStatsAsync(CancellationToken cancellationToken, DateTime minDatePlayed)
        {
            // Also runs directly from BuildStatsCommandExecute, so it publishes
            // ManualImportStarted and resets the flags by itself.
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
            PrepareControlFieldsForStart();
            IsBuildingStatistics = true;

            var unbuiltHandsProvider = Workflow.Get<IUnbuiltHandsProvider>();
            var unbuiltTournamentSummariesProvider = Workflow.Get<UnbuiltTournamentSummariesProvider>();

            var observer = new BuildStatsWorkerObserver(0);
            try
            {
                BuildStatsProgress = new ProgressViewModel(observer);

                observer.OnPreviewStarted();
                observer.PerformingProgresslessOperation = true;
                // Without a date filter the count covers all unbuilt hands. With a filter the
                // count cannot be interrupted, so Stop is disabled until the count returns. In the
                // unfiltered branch AllowStopCommand keeps its previous value.
                if (minDatePlayed == DateTime.MinValue)
                {
                    observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount());
                }
                else
                {
                    observer.CurrentOperationDescription = MainWindow.CountingHandsUpToDate;
                    AllowStopCommand = false;
                    observer.HandsCountToImport = await Task.Factory.StartNew(() => unbuiltHandsProvider.GetUnbuiltHandsCount(minDatePlayed));
                    AllowStopCommand = true;
                }

                observer.PerformingProgresslessOperation = false;
                observer.CurrentOperationDescription = MainWindow.BuildStatsOperationDescription;

                // The description shows database preparation until the first hand is handled. The
                // FirstItemHandled handler then switches it back to the build description and
                // leaves progress-less mode.
                observer.PerformingProgresslessOperation = true;
                observer.CurrentOperationDescription = MainWindow.PreparingDatabase;
                observer.FirstItemHandled += () =>
                {
                    observer.PerformingProgresslessOperation = false;
                    observer.CurrentOperationDescription = MainWindow.BuildStatsOperationDescription;
                };

                await Task.Factory.StartNew(() =>
                {
                    // The minimum date picks the overload, and MinValue selects every unbuilt
                    // hand.
                    var unbuiltHands = minDatePlayed == DateTime.MinValue
                            ? unbuiltHandsProvider.GetUnbuiltHands() //Import hands
                            : unbuiltHandsProvider.GetUnbuiltHands(minDatePlayed); //Import hands from given date

                    ImportHelper.BuildStats(unbuiltHands, cancellationToken, observer);
                });

                // Summaries are processed only when the hand build was not cancelled and at least
                // one unbuilt summary exists. The same observer is restarted so it reports this
                // second step.
                if (!cancellationToken.IsCancellationRequested && unbuiltTournamentSummariesProvider.HasAnyUnbuiltSummaries())
                {
                    observer.OnPreviewStarted();
                    observer.OnStarted();
                    observer.CurrentOperationDescription = MainWindow.ProcessingTournamentSummaries;

                    await Task.Run(() =>
                    {
                        // FETCH SUMMARIES
                        var filteredSummaries = unbuiltTournamentSummariesProvider.GetUnbuiltSummaries().Where(x =>
                        {
                            // With a date filter, summaries without a start date are excluded. For
                            // example, with a limit of three months a summary from four months ago
                            // is excluded and one from last week is kept.
                            if (minDatePlayed == DateTime.MinValue)
                                return true;
                            if (x.Data.StartDate == null)
                                return false;

                            return x.Data.StartDate >= minDatePlayed;
                        });
                        TournamentSummariesImportHelper.ImportSummaries(filteredSummaries, cancellationToken, observer);
                    });
                    observer.OnCompleted();
                }

                // Exactly one outcome flag is set: IsStopped on cancellation and IsImportCompleted
                // otherwise. The recalculation further down may then lower IsImportCompleted.
                if (cancellationToken.IsCancellationRequested)
                {
                    IsStopped = true;
                }
                else
                {
                    IsImportCompleted = true;
                }

                // Builds a result like "N hands, S hands per second, hh:mm:ss", and the summaries
                // line is added only when at least one summary was built.
                BuildStatsProgressResult = $"{MainWindow.BuildingStatistics}: {observer.HandsProcessedCount} {MainWindow.Hands}, {observer.Speed.Rounded()} {MainWindow.HandsPerSecond}, {observer.ElapsedTime:hh\\:mm\\:ss}";
                if (observer.TournamentSummariesBuilt > 0)
                {
                    BuildStatsProgressResult += $"\n{observer.TournamentSummariesBuilt} {MainWindow.TournamentSummariesProcessed}";
                }

                IsBuildingStatistics = false;
                IsImporting = false;
                RecalculateControlFieldsAfterImport();

                CommandManager.InvalidateRequerySuggested();

#pragma warning disable CS4014
                // The stopped event is published in a task that is not awaited, as in the
                // cancelled light-import path.
                Task.Factory.StartNew(() =>
                    Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null));
#pragma warning restore CS4014
            }
            finally
            {
                ((IDisposable)observer).Dispose();
            }
        }
        #endregion

	    #endregion
	    #endregion
	}
}
