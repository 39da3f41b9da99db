/*
 * Edits the settings of one RangeReport (stat ranges, expression, fish and reg flags, color
 * marker, game type, room, popup profile, alias, and a custom filter or custom popup) and drives
 * building that report. SetModel copies the entity into bindable properties and reads any stored
 * report header to show a summary; GetModel writes the properties back. Build and Rebuild first
 * validate in CanStartBuilding, save the entity, and then run RangeReportBuilder asynchronously
 * with a cancellation token that Stop can cancel. The built result is then saved and shown as
 * Result. Choosing a custom filter clears the custom popup and the reverse, and several change
 * handlers persist the entity through SaveReport.
 */
using ZenreVex.Common;
using ZenreVex.Common.Controls.CustomControls;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Database.Table;
using ZenreVex.Model;
using ZenreVex.Poker;
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportViewModel : MultiEntityViewModel<RangeReport>, IReportLoadingObserver
    {
        /// <summary>
        /// Used to read the stored report header in SetModel and to save the header when the custom
        /// popup changes; building, saving and deleting results go through Workflow.Get instead.
        /// </summary>
        private readonly IRangeResearchDbService dbService;
        /// <summary>
        /// Replaced at the start of each build in BuildReport, so OnStopCommand cancels the most
        /// recent run.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private List<Rooms> availableRooms;
        /// <summary>
        /// True only while the built result is being saved; CanExecuteStop checks it so Stop is
        /// disabled during that phase, because the token is passed only to the builder.
        /// </summary>
        private bool isSaving;
        private List<PopupProfile> availableProfiles;
        private List<ColorMarker> availableColorMarkers;
        private List<GameTypeOption> availableGameTypes;
        private List<PlayerAlias> availableAliases;
        private PlayerAlias selectedAlias;
        private bool isNameInEditMode;
        private BaseStatsRangeViewModel baseStatsRange;
        private StatisticalExpressionViewModel expression;
        private bool isFish;
        private bool isReg;
        private ColorMarker colorMarker;
        private GameTypeOption gameType;
        private ProgressViewModel buildProgress;
        private bool hasReportResult;
        private string buildProgressResult;
        private PopupProfile popupProfile;
        private Rooms room;
        private bool isOpeningReport;
        private double loadReportProgressPercents;
        private RangeReportResultViewModel result;
        private bool isReportTabSelected;
        private CustomFilterDialogViewModel customFilterDialog;
        private CustomPopupDialogViewModel customPopupDialog;
        private bool isCustomPopupDialogAvailable;
        private bool isCustomFilterDialogAvailable;

        /// <summary>
        /// Unlike the other lists, this setter raises no PropertyChanged, so a binding sees a
        /// replaced list only when it reads the property again.
        /// </summary>
        public List<Rooms> AvailableRooms
        {
            get { return availableRooms; }
            set { availableRooms = value; }
        }

        public List<PopupProfile> AvailableProfiles
        {
            get { return availableProfiles; }
            set
            {
                availableProfiles = value;
                RaisePropertyChanged("AvailableProfiles");
            }
        }

        public List<ColorMarker> AvailableColorMarkers
        {
            get { return availableColorMarkers; }
            set
            {
                availableColorMarkers = value;
                RaisePropertyChanged("AvailableColorMarkers");
            }
        }

        public List<GameTypeOption> AvailableGameTypes
        {
            get { return availableGameTypes; }
            set
            {
                availableGameTypes = value;
                RaisePropertyChanged("AvailableGameTypes");
            }
        }

        public List<PlayerAlias> AvailableAliases
        {
            get { return availableAliases; }
            set
            {
                availableAliases = value;
                RaisePropertyChanged("AvailableAliases");
            }
        }

        public PlayerAlias SelectedAlias
        {
            get { return selectedAlias; }
            set 
            {
                selectedAlias = value;
                RaisePropertyChanged("SelectedAlias");
            }
        }

        public bool IsNameInEditMode
        {
            get { return isNameInEditMode; }
            set
            {
                isNameInEditMode = value;
                RaisePropertyChanged("IsNameInEditMode");
            }
        }

        public BaseStatsRangeViewModel BaseStatsRange
        {
            get { return baseStatsRange; }
            set
            {
                baseStatsRange = value;
                RaisePropertyChanged("BaseStatsRange");
            }
        }

        public StatisticalExpressionViewModel Expression
        {
            get { return expression; }
            set
            {
                expression = value;
                RaisePropertyChanged("Expression");
            }
        }

        public bool IsFish
        {
            get { return isFish; }
            set
            {
                isFish = value;
                RaisePropertyChanged("IsFish");
            }
        }

        public bool IsReg
        {
            get { return isReg; }
            set
            {
                isReg = value;
                RaisePropertyChanged("IsReg");
            }
        }

        public ColorMarker ColorMarker
        {
            get { return colorMarker; }
            set
            {
                colorMarker = value;
                RaisePropertyChanged("ColorMarker");
            }
        }

        public GameTypeOption GameType
        {
            get { return gameType; }
            set
            {
                gameType = value;
                RaisePropertyChanged("GameType");
            }
        }

        public ProgressViewModel BuildProgress
        {
            get { return buildProgress; }
            set
            {
                buildProgress = value;
                RaisePropertyChanged("BuildProgress");
            }
        }

        public bool HasReportResult
        {
            get { return hasReportResult; }
            set
            {
                hasReportResult = value;
                RaisePropertyChanged("HasReportResult");
            }
        }

        public string BuildProgressResult
        {
            get
            {
                return buildProgressResult;
            }
            set
            {
                buildProgressResult = value;
                RaisePropertyChanged("BuildProgressResult");
            }
        }
        
        public PopupProfile PopupProfile
        {
            get { return popupProfile; }
            set
            {
                popupProfile = value;
                RaisePropertyChanged("PopupProfile");
            }
        }

        public Rooms Room
        {
            get
            {
                return room;
            }
            set
            {
                room = value;
                RaisePropertyChanged("Room");
            }
        }

        public bool IsOpeningReport
        {
            get { return isOpeningReport; }
            set
            {
                isOpeningReport = value;
                RaisePropertyChanged("IsOpeningReport");
            }
        }

        public double LoadReportProgressPercents
        {
            get { return loadReportProgressPercents; }
            set
            {
                loadReportProgressPercents = value;
                RaisePropertyChanged("LoadReportProgressPercents");
            }
        }

        public RangeReportResultViewModel Result
        {
            get { return result; }
            set
            {
                result = value;
                RaisePropertyChanged("Result");
            }
        }

        public bool IsReportTabSelected
        {
            get { return isReportTabSelected; }
            set
            {
                isReportTabSelected = value;
                RaisePropertyChanged("IsReportTabSelected");
            }
        }

        public CustomFilterDialogViewModel CustomFilterDialog
        {
            get { return customFilterDialog; }
            set 
            { 
                customFilterDialog = value;
                RaisePropertyChanged("CustomFilterDialog");
            }
        }

        public CustomPopupDialogViewModel CustomPopupDialog
        {
            get { return customPopupDialog; }
            set 
            { 
                customPopupDialog = value;
                RaisePropertyChanged("CustomPopupDialog");
            }
        }

        /// <summary>
        /// True when either dialog holds an entity. CanStartBuilding uses it to allow a build even
        /// when no hands are built. It reads both dialogs, so it is valid only after SetModel has
        /// created them.
        /// </summary>
        public bool ContainsStatsToBuild
        {
            get
            {
                return CustomPopupDialog.Entity != null || CustomFilterDialog.Entity != null;
            }
        }

        public bool IsCustomPopupDialogAvailable
        {
            get { return isCustomPopupDialogAvailable; }
            set
            {
                isCustomPopupDialogAvailable = value;
                RaisePropertyChanged("IsCustomPopupDialogAvailable");
            }
        }

        public bool IsCustomFilterDialogAvailable
        {
            get { return isCustomFilterDialogAvailable; }
            set
            {
                isCustomFilterDialogAvailable = value;
                RaisePropertyChanged("IsCustomFilterDialogAvailable");
            }
        }

        /// <summary>
        /// Each get returns a new RelayCommand. BuildReport calls
        /// CommandManager.InvalidateRequerySuggested so their CanExecute checks run again when the
        /// build state changes.
        /// </summary>
        public ICommand BuildReportCommand
        {
            get { return new RelayCommand(OnBuildCommand, CanExecuteBuild); }
        }

        public ICommand RebuildReportCommand
        {
            get { return new RelayCommand(OnRebuildCommand, CanExecuteRebuild); }
        }

        public ICommand StopCommand
        {
            get { return new RelayCommand(OnStopCommand, CanExecuteStop); }
        }

        /// <summary>
        /// Deletes the stored report on a worker thread before saving and building again, so the
        /// old result is gone before SaveReport stores the new one.
        /// </summary>
        private async void OnRebuildCommand()
        {
            if (!CanStartBuilding())
            {
                return;
            }

            // Uses the id of the entity currently held by the base view model; the entity itself
            // is kept and saved again next.
            await Task.Factory.StartNew(() => Workflow.Get<IRangeResearchDbService>().DeleteReport(Model.Id));

            // Persists the current UI values first so the builder works from the edited settings.
            // The saved entity returned is what gets built.
            await BuildReport(Common.MultyEntityExtensions.SaveEntity(GetModel()));
        }

        private async void OnBuildCommand()
        {
            if (!CanStartBuilding())
            {
                return;
            }

            await BuildReport(Common.MultyEntityExtensions.SaveEntity(GetModel()));
        }

        /// <summary>
        /// Build sequence: reset state, create an observer and progress model, run the builder with
        /// a fresh token, then wrap the data in a result with a header, save it, and publish the
        /// summary and the result view model.
        /// </summary>
        private async Task BuildReport(RangeReport report)
        {
            int playersCount = 0;
            RangeReportResult reportResult = null;

            // Clearing the summary and the result flag first lets Build and Rebuild read the
            // running state through BuildProgress.IsWorking.
            BuildProgressResult = null;

            HasReportResult = false;

            // The total player count seeds the observer so progress can be measured against it.
            playersCount = PlayersRepository.PlayersCount;

            RangeReportBuildObserver observer;
            observer = new RangeReportBuildObserver(playersCount);

            // BuildProgress shares the observer with the builder; its IsWorking flag drives
            // CanExecute for all three commands.
            BuildProgress = new ProgressViewModel(observer);
            var config = new RangeReportBuilder(observer);            

            // Makes WPF re-query CanExecute now, so Build and Rebuild disable and Stop enables as
            // soon as the run starts.
            CommandManager.InvalidateRequerySuggested();

            var cur = report;
            // Also stored in the field so OnStopCommand can cancel this particular run.
            var cts = cancellationTokenSource = new CancellationTokenSource();
            var sourceHands = await config.BuildReportAsync(cur, cts.Token);

            // The header records the observer counters at this moment and DateTime.Now as the
            // build time; SetModel later shows that time as DateBuilt.
            reportResult = new RangeReportResult
            {
                Data = sourceHands,
                Header = new RangeReportResultHeader(report, sourceHands.PlayersFound, observer.PlayersProcessedWhileFinding, observer.LoadedPlayers, observer.HandsProcessed, DateTime.Now)
            };

            // The observer's saving phase and isSaving bracket the save, so Stop is disabled while
            // results are written.
            observer.OnSavingStarted();
            isSaving = true;
      
            // Saving runs on a thread-pool task so the UI thread stays responsive.
            await Task.Factory.StartNew(() => Workflow.Get<IRangeResearchDbService>().SaveReport(reportResult));

            isSaving = false;
            observer.OnSavingCompleted();

            // HasReportResult becomes true only when the builder returned data. That flips
            // availability from Build to Rebuild.
            if (reportResult.Data != null)
            {
                HasReportResult = true;
            }
            else
            {
                HasReportResult = false;
            }

            // Custom filter and popup reports show players found and hands processed. Other
            // reports show loaded/processed players and elapsed time as hh:mm:ss, for example
            // "12/340 <PlayersFound>, 00:01:05".
            BuildProgressResult = report.IsCustomFilterReport || report.IsCustomPopupReport ?
                string.Format("{0} {1}, {2} {3}", observer.FoundPlayers, Properties.RangeResearch.PlayersFound, observer.HandsProcessed, Properties.RangeResearch.HandsProcessed) :
                string.Format("{0}/{1} {2}, {3}", observer.LoadedPlayers, observer.PlayersProcessedWhileFinding, Properties.RangeResearch.PlayersFound, observer.ElapsedTime.ToString(@"hh\:mm\:ss"));

            CommandManager.InvalidateRequerySuggested();

            // Replaces the previous result view model and selects it so the new result becomes the
            // active view.
            Result = new RangeReportResultViewModel(reportResult);
            Result.IsSelected = true;
        }

        private bool IsGameTypeValid() 
        {
            return GameType != null;
        }

        /// <summary>
        /// Blocks a build when no hands are built and neither dialog holds a stat, or when a
        /// non-empty expression fails verification; each case shows a message box and returns
        /// false.
        /// </summary>
        private bool CanStartBuilding()
        {
            if (!HasBuiltHands() && !ContainsStatsToBuild)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.EmptyDatabaseMsg);
                return false;
            }

            // An empty or whitespace expression is not checked. A non-empty unverified one is
            // verified once here, and the build is refused only if it is still unverified
            // afterwards.
            if (!string.IsNullOrWhiteSpace(Expression.Value) && !Expression.IsVerified)
            {
                Expression.VerifyCommand.Execute(null);
                if (!Expression.IsVerified)
                {
                    Workflow.Get<IMessageDialogService>().ShowOkDialog(Properties.RangeResearch.VerifyExpressoinMsg);
                    return false;
                }
            }

            return true;
        }

        private bool HasBuiltHands()
        {
            return DatabaseService.GetBuiltHandsCount() > 0;
        }

        /// <summary>
        /// Loads the entity into bindable properties. It replaces the sub-view-models and the
        /// dialogs on each call, and reads the stored header to rebuild the summary text.
        /// </summary>
        public override void SetModel(RangeReport model)
        {
            base.SetModel(model);

            BaseStatsRange = new BaseStatsRangeViewModel(model.BaseStatsRange);
            Expression = new StatisticalExpressionViewModel(model.Expression)
            {
                ShouldBeBoolean = true
            };
            IsReg = model.IsReg;
            IsFish = model.IsFish;
            // Guid.Empty means no marker. An id missing from the configured markers also gives
            // null through FirstOrDefault.
            ColorMarker = model.ColorMarkerId != Guid.Empty ? Config.ConfigColorMarkers.I.ColorMarkers.FirstOrDefault(x => x.Id == model.ColorMarkerId) : null;

            // Id 0 means unset and falls back to the first configured game type. If none are
            // configured it stays null, and IsGameTypeValid then disables Build and Rebuild.
            GameType = model.GameTypeOptionId != 0 ? ConfigGameTypes.I.FindGameType(model.GameTypeOptionId) : null;
            if (GameType == null)
            {
                GameType = ConfigGameTypes.I.GameTypes.FirstOrDefault();
            }

            // Falls back to the first profile in the repository when the stored id finds no
            // entity.
            PopupProfile = Common.MultyEntityExtensions.GetEntity<PopupProfile>(model.PopupProfileId) ?? Workflow.Get<Common.Repository<PopupProfile>>().ListObjects.FirstOrDefault();

            // Unrecognized stands in the UI for "no room" and maps back to null in GetModel.
            Room = model.Room ?? Rooms.Unrecognized;

            // AliasId 0 means no alias; GetModel writes 0 back when SelectedAlias is null.
            if (model.AliasId != 0)
            {
                SelectedAlias = Common.MultyEntityExtensions.GetEntity<PlayerAlias>(model.AliasId);
            }
            else
            {
                SelectedAlias = null;
            }

            // A header exists only for a report that was saved before. Its non-custom summary
            // differs from BuildReport's: found/processed, then loaded/found, for example "12/340
            // <PlayersFound>, 10/12 <PlayersLoaded>".
            var header = dbService.GetReportHeader(model.Id);
            if (header != null)
            {
                BuildProgressResult = header.Report.IsCustomFilterReport || header.Report.IsCustomPopupReport ?
                    string.Format("{0} {1}, {2} {3}", header.PlayersFound, Properties.RangeResearch.PlayersFound, header.HandsProcessed, Properties.RangeResearch.HandsProcessed) :
                    string.Format("{0}/{1} {2}, {3}/{4} {5}", header.PlayersFound, header.PlayersProcessed, Properties.RangeResearch.PlayersFound, header.PlayersLoaded, header.PlayersFound, Properties.RangeResearch.PlayersLoaded);

                // A default DateTime means no build time was stored, so the "Built" line is left
                // off.
                if (header.DateBuilt != default(DateTime))
                {
                    BuildProgressResult += string.Format("\n{0} {1}", Properties.RangeResearch.Built, header.DateBuilt);
                }
            }

            CustomFilterDialog = new CustomFilterDialogViewModel(model.CustomFilter)
            {
                EntityName = global::Common.PropertiesHelper<Properties.Common>.GetValue("Stat")
            };

            CustomPopupDialog = new CustomPopupDialogViewModel(model.CustomPopup);

            // These handlers keep the filter and popup mutually exclusive and save the entity on
            // each selection change.
            CustomPopupDialog.SelectedEntityChanged += CustomPopupDialog_SelectedEntityChanged;
            CustomFilterDialog.SelectedEntityChanged += CustomFilterDialog_SelectedEntityChanged;

            // A stored popup hides the filter dialog and a stored filter hides the popup dialog,
            // matching the exclusivity the handlers enforce.
            IsCustomFilterDialogAvailable = model.CustomPopup == null;
            IsCustomPopupDialogAvailable = model.CustomFilter == null;
        }

        /// <summary>
        /// Writes the properties back into the given entity and returns it; the values written
        /// mirror what SetModel reads.
        /// </summary>
        public override RangeReport GetModel(RangeReport model)
        {
            base.GetModel(model);

            model.BaseStatsRange = BaseStatsRange.GetModel();
            model.Expression = Expression.GetModel();
            model.IsReg = IsReg;
            model.IsFish = IsFish;
            // A marker with a null Color, such as the placeholder RefillAvailableColorMarkers
            // inserts at index 0, is stored as Guid.Empty, which SetModel reads back as no marker.
            model.ColorMarkerId = ColorMarker != null && ColorMarker.Color != null ? ColorMarker.Id : Guid.Empty;

            // Requires GameType to be set; SetModel picks the first configured game type when the
            // stored id is missing.
            model.GameTypeOptionId = GameType.Id;
            // Converts the Unrecognized sentinel back to null for storage.
            model.Room = Room == Rooms.Unrecognized ? (Rooms?)null : Room;
            // 0 means no profile, matching the fallback lookup in SetModel.
            model.PopupProfileId = PopupProfile?.Id ?? 0;

            model.CustomFilter = CustomFilterDialog.Entity;
            model.CustomPopup = CustomPopupDialog.Entity;
            model.AliasId = SelectedAlias?.Id ?? 0;

            return model;
        }

        /// <summary>
        /// Saves the current UI state as the entity; the change handlers below call it for
        /// immediate persistence.
        /// </summary>
        public void SaveReport()
        {
            Common.MultyEntityExtensions.SaveEntity(GetModel());
        }

        public void OnPlayerDataLoaded()
        {
            
        }

        /// <summary>
        /// ToList makes a copy, so the inserted null-colour placeholder does not change the
        /// configured list. The current selection is kept, or the placeholder is selected when
        /// there is none.
        /// </summary>
        private void RefillAvailableColorMarkers()
        {
            AvailableColorMarkers = ConfigColorMarkers.I.ColorMarkers.ToList();
            AvailableColorMarkers.Insert(0, new ColorMarker() { Color = null});
            ColorMarker = ColorMarker ?? AvailableColorMarkers.First();
        }

        private void CustomColorMarkersControl_SubItemsChanged(ConfigColorMarkers sender)
        {
            RefillAvailableColorMarkers();
        }

        private void CustomGameTypes_ItemDeleted(ConfigGameTypes obj)
        {
            // Takes the configured game type list itself rather than a copy.
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
        }

        private void Workflow_EntityAdded(PopupProfile obj)
        {
            RefillAvailableProfiles();
        }

        private void Workflow_EntityDeleted(PopupProfile obj)
        {
            RefillAvailableProfiles();
        }

        private void Workflow_EntityEdited(PopupProfile obj)
        {
            RefillAvailableProfiles();
        }

        private void RefillAvailableProfiles()
        {
            // Assigns the repository's list directly; raising PropertyChanged makes bindings
            // reload it.
            AvailableProfiles = Workflow.Get<Common.Repository<PopupProfile>>().ListObjects;
        }


        void PlayerControl_EntityAdded(PlayerAlias obj)
        {
            RefillAvailableAliases();
        }

        void PlayerControl_EntityDeleted(PlayerAlias obj)
        {
            RefillAvailableAliases();
        }

        void PlayerControl_EntityEdited(PlayerAlias obj)
        {
            RefillAvailableAliases();
        }

        private void RefillAvailableAliases()
        {
            // A leading null entry gives the "no alias" choice. Union also drops duplicate
            // aliases.
            AvailableAliases = new List<PlayerAlias>() { null }.Union(Workflow.GetOrThrow<Common.Repository<PlayerAlias>>().ListObjects).ToList();
        }

        /// <summary>
        /// Only these six user-set properties trigger a save; progress, result and dialog
        /// properties do not.
        /// </summary>
        void RangeReportViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFish" ||
                e.PropertyName == "IsReg" ||
                e.PropertyName == "ColorMarker" ||
                e.PropertyName == "GameType" ||
                e.PropertyName == "Room" ||
                e.PropertyName == "SelectedAlias")
            {
                SaveReport();
            }
        }

        /// <summary>
        /// Any edit to the stat ranges persists the entity at once.
        /// </summary>
        void BaseStatsRangeViewModel_ItemEdited(BaseStatsRangeViewModel arg1)
        {
            SaveReport();
        }

        /// <summary>
        /// Saves on every property change of the sender, whichever property it is.
        /// </summary>
        void StatViewModel_PropertyChanged(object arg1, PropertyChangedEventArgs arg2)
        {
            SaveReport();
        }

        /// <summary>
        /// Selecting a popup clears the filter. If a built result is loaded, the popup is also
        /// written into its stored header and the result is marked not loaded, without rebuilding.
        /// Clearing the popup only makes the filter dialog available again.
        /// </summary>
        private void CustomPopupDialog_SelectedEntityChanged(Popup obj)
        {
            if (obj != null)
            {
                CustomFilterDialog.Entity = null;

                if (Result?.Result?.Header?.Report != null)
                {
                    Result.Result.Header.Report.CustomPopup = obj;
                    dbService.SaveReportHeader(Result.Result.Header);
                    Result.IsLoaded = false;
                }
            }
            
            IsCustomFilterDialogAvailable = obj == null;

            SaveReport();
        }

        /// <summary>
        /// Mirrors the popup handler but leaves any stored report header alone.
        /// </summary>
        private void CustomFilterDialog_SelectedEntityChanged(Model.Filter obj)
        {
            if (obj != null)
            {
                CustomPopupDialog.Entity = null;
            }

            IsCustomPopupDialogAvailable = obj == null;

            SaveReport();
        }

        /// <summary>
        /// Build is enabled only when no result exists, a game type is set and no build is running.
        /// Rebuild needs the opposite HasReportResult, so at most one of the two is enabled at a
        /// time.
        /// </summary>
        private bool CanExecuteBuild()
        {
            if (HasReportResult)
            {
                return false;
            }

            if (!IsGameTypeValid())
            {
                return false;
            }

            return BuildProgress != null ? BuildProgress.IsWorking == false : true;
        }

        /// <summary>
        /// Same as CanExecuteBuild but requires an existing result.
        /// </summary>
        private bool CanExecuteRebuild()
        {
            if (!HasReportResult)
            {
                return false;
            }

            if (!IsGameTypeValid())
            {
                return false;
            }

            return BuildProgress != null ? BuildProgress.IsWorking == false : true;
        }

        private void OnStopCommand()
        {
            // Cancels the token of the latest BuildReport run; the builder receives it through
            // BuildReportAsync.
            cancellationTokenSource.Cancel();
        }

        private bool CanExecuteStop()
        {
            // Enabled only while a build is running and its result is not yet being saved.
            return BuildProgress?.IsWorking == true && isSaving == false;
        }
    }
}
