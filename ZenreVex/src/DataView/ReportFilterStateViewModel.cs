/*
 * Keeps the report filter that is currently in effect, either loaded from a filter file or built
 * in the popup editor, and reports each change to the injected observer. Every path (popup
 * closing, reset, removing a chip cell, loading, saving or double-clicking a file, a file changing
 * on disk) ends in applyFilter(ReportFilter). That method compares the candidate with the snapshot
 * in initFilter, rebuilds the chip cells, pushes the model into the popup view model when needed
 * and sends a fresh state object. Three bool flags suppress parts of that path while popup-driven,
 * reset or cell-removal operations run, so each flag must be set before the step it guards and
 * cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ZenreVex.Properties;
using Microsoft.Practices.Prism;

namespace ZenreVex.DataView
{
    using Poker = ZenreVex.Properties.Poker;
    using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

    public partial class ReportFilterStateViewModel : ObservableObject, IActiveReportFilterProvider
    {
        #region Fields

        /// <summary>
        /// Told of every state change: with false right after the active file switches, and with
        /// true after a filter is actually applied.
        /// </summary>
        private readonly IReportFiltersStateChangedObserver reportFilterObserver;

        /// <summary>
        /// One instance, created lazily and reused, so each notification passes the same object
        /// with refreshed contents.
        /// </summary>
        private Reports.ReportFiltersStateInfo filtersState;
        /// <summary>
        /// Set while a chip cell is removed: that cell is already gone from FilterCells, so
        /// applyFilter must not rebuild the collection.
        /// </summary>
        private bool shouldLockFilterChangedReuest;
        /// <summary>
        /// Set during a reset so that closing the popup does not apply whatever the editor still
        /// shows before the defaults are applied.
        /// </summary>
        private bool shouldResetFilter;
        /// <summary>
        /// Set while applying the popup's own model: closing the popup then does not re-enter
        /// applyFilter, and the model is not pushed back into the editor it came from.
        /// </summary>
        private bool isApplyingFilter;
        /// <summary>
        /// A clone of the last applied filter, or null meaning nothing narrower than all hands;
        /// every modification check compares against it.
        /// </summary>
        private ReportFilter initFilter;
        private Reports.ReportFilterFileInfo activeFileFilter;
        private ReportFilterViewModel filter;
        private ObservableCollection<ReportFilterCellViewModel> filterCells;
        private Reports.ReportFilterFileDialogViewModel fileDialog;
        private Reports.ReportLastFiltersDialogViewModel lastFiltersDialog;
        private bool isPopupOpened;
        private RelayCommand<ReportFilterCellViewModel> removeFilterCellCommand;
        /// <summary>
        /// The last applied model itself (not the clone kept in initFilter), exposed through
        /// ActiveFilter and used for the custom-filter state.
        /// </summary>
        private ReportFilter activeFilter;

        #endregion

        #region Properties

        /// <summary>
        /// Also true when no filter is applied at all, since only the absence of a file is checked.
        /// </summary>
        public bool IsCustomFilterSelected
        {
            get { return ActiveFileFilter == null; }
        }

        public Reports.ReportFilterFileInfo ActiveFileFilter
        {
            get { return activeFileFilter; }
            // Assigning the same instance is a no-op. Any real switch, including to null, notifies
            // the last-filters dialog and the observer before the caller continues.
            set
            {
                if (activeFileFilter == value)
                    return;

                activeFileFilter = value;

                RaisePropertyChanged("ActiveFileFilter");
                OnFilterFileSwitched(value);
            }
        }

        public ReportFilterViewModel ReportFilter
        {
            get { return filter; }
            set
            {
                filter = value;
                RaisePropertyChanged("ReportFilter");
            }
        }

        public ObservableCollection<ReportFilterCellViewModel> FilterCells
        {
            get { return filterCells; }
            set
            {
                filterCells = value;
                RaisePropertyChanged("FilterCells");
            }
        }

        public Reports.ReportFilterFileDialogViewModel FileDialog
        {
            get { return fileDialog; }
            set
            {
                fileDialog = value;
                RaisePropertyChanged("FileDialog");
            }
        }

        public Reports.ReportLastFiltersDialogViewModel LastFiltersDialog
        {
            get { return lastFiltersDialog; }
            set
            {
                lastFiltersDialog = value;
                RaisePropertyChanged("LastFiltersDialog");
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, but runs the open/close handler only when
        /// the value actually changes.
        /// </summary>
        public bool IsPopupOpened
        {
            get { return isPopupOpened; }
            set
            {
                bool isChanged = isPopupOpened != value;

                isPopupOpened = value;
                RaisePropertyChanged("IsPopupOpened");

                if (isChanged)
                    OnIsPopupOpenedSwitched(!value, value);
            }
        }

        public System.Windows.Input.ICommand ApplyFilterCommand
        {
            // A new command object is built on every read.
            get { return new RelayCommand(applyFilter); }
        }

        public System.Windows.Input.ICommand ResetFilterCommand
        {
            get { return new RelayCommand(resetFilter); }
        }

        public RelayCommand<ReportFilterCellViewModel> RemoveFilterCellCommand
        {
            get { return removeFilterCellCommand; }
            set { removeFilterCellCommand = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The flag is raised before closing the popup so the close handler skips applying the
        /// editor contents; the default (null) filter is then applied in their place, and since
        /// isApplyingFilter stays false, a fresh default model is pushed into the editor.
        /// </summary>
        private void resetFilter()
        {
            shouldResetFilter = true;

            IsPopupOpened = false;
            SetDefaultFilterValues();

            shouldResetFilter = false;
        }

        /// <summary>
        /// Reads the model from the popup and applies it only if it differs from the snapshot.
        /// Going through setDefaultModel detaches any file, so editing a loaded file's filter and
        /// applying it turns the result into a custom filter.
        /// </summary>
        private void applyFilter()
        {
            isApplyingFilter = true;

            IsPopupOpened = false;
            var reportFilter = ReportFilter?.GetModel();

            if (isFilterModified(reportFilter))
            {
                setDefaultModel(reportFilter);
            }

            isApplyingFilter = false;
        }

        /// <summary>
        /// The cell is removed by hand and the lock stops applyFilter from rebuilding the cells.
        /// Its clear action resets just its own field on a model read from the popup, and that
        /// model is then applied with no file attached.
        /// </summary>
        private void cellRemoved(ReportFilterCellViewModel cell)
        {
            shouldLockFilterChangedReuest = true;

            FilterCells.Remove(cell);
            var filter = ReportFilter.GetModel();
            cell.ClearValueAction(filter);

            ActiveFileFilter = null;
            LastFiltersDialog.HandleActiveFilterSwitched(null);

            setDefaultModel(filter);

            shouldLockFilterChangedReuest = false;
        }

        /// <summary>
        /// Only a close that is not part of an apply or reset in progress applies the editor
        /// contents, so closing the popup counts as applying it.
        /// </summary>
        private void OnIsPopupOpenedSwitched(bool wasOpened, bool isOpened)
        {
            if (isOpened)
                return;

            if (isApplyingFilter)
                return;

            if (shouldResetFilter)
                return;

            applyFilter();
        }

        /// <summary>
        /// Sends the observer false: the file selection changed but no filter has been applied yet;
        /// applyFilter follows with true where a filter is actually applied.
        /// </summary>
        private void OnFilterFileSwitched(ReportFilterFileInfo file)
        {
            LastFiltersDialog.HandleActiveFilterSwitched(ActiveFileFilter);
            reportFilterObserver.OnReportFiltersStateChanged(createFilterSate(), false);
        }

        /// <summary>
        /// An empty or missing list leaves the current state untouched; otherwise the dialog
        /// receives the whole list and the first entry becomes the active filter.
        /// </summary>
        private void onFiltersLoaded(List<ReportFilterFileInfo> filters)
        {
            if (filters == null || filters.Count == 0)
                return;

            LastFiltersDialog.HandleFiltersLoaded(filters);

            applyFilter(filters.First(), true);
        }

        /// <summary>
        /// Saving under the same path just makes the saved file active. Saving under a new path
        /// also renames the dialog entry when there was a previous path. If no file was active, the
        /// dialog is told of the switch explicitly before the setter runs; otherwise the setter's
        /// own handler informs it.
        /// </summary>
        private void onFilterFileSaved(ReportFilterSavedAsEventArgs a)
        {
            if (a.NewPath == a.PreviousPath)
            {
                if (ActiveFileFilter == null)
                {
                    LastFiltersDialog.HandleActiveFilterSwitched(a.ReportFilterFileInfo);
                }
                ActiveFileFilter = a.ReportFilterFileInfo;
            }
            else
            {
                if (a.PreviousPath != null)
                {
                    LastFiltersDialog.HandleFilterFileNameChanged(a.ReportFilterFileInfo, a.PreviousPath);
                }

                if (ActiveFileFilter == null)
                {
                    LastFiltersDialog.HandleActiveFilterSwitched(a.ReportFilterFileInfo);
                }

                ActiveFileFilter = a.ReportFilterFileInfo;
            }
        }

        private void onFilterFileDoubleClicked(ReportFilterFileInfo activeFilter)
        {
            applyFilter(activeFilter);
        }

        /// <summary>
        /// Expects ActiveFileFilter to be set; the file is re-applied only when its contents now
        /// differ from the last applied snapshot.
        /// </summary>
        private void checkReapplyingLoadOnCustomFilter()
        {
            if (isFilterModified(ActiveFileFilter.Filter))
            {
                applyFilter(ActiveFileFilter, true);
            }
        }

        private void SetDefaultFilterValues()
        {
            ActiveFileFilter = null;
            setDefaultModel(null);
        }

        /// <summary>
        /// Clears the file first, so whatever is applied is treated as a custom filter; with null
        /// this restores the all-hands default.
        /// </summary>
        private void setDefaultModel(ReportFilter defaultModel)
        {
            ActiveFileFilter = null;
            applyFilter(defaultModel);
        }

        /// <summary>
        /// The file's filter is cloned before being applied, so later edits in the editor cannot
        /// change the filter held in the file info. Setting ActiveFileFilter first means the
        /// observer sees false and then true.
        /// </summary>
        private void applyFilter(ReportFilterFileInfo filterFile, bool shouldChangeTileOfFilterFileValue = true)
        {
            ActiveFileFilter = filterFile;
            applyFilter(filterFile != null ? filterFile.Filter.CloneByProto() : null);
        }

        /// <summary>
        /// Does nothing when both the candidate and the snapshot are null or when the candidate
        /// equals the snapshot, so repeated applies of the same filter send no notifications.
        /// Otherwise the steps are: cells, then snapshot, then active model, then editor, then
        /// observer.
        /// </summary>
        private void applyFilter(ReportFilter model)
        {
            if ((model == null && initFilter == null) || !isFilterModified(model))
            {
                return;
            }

            if (shouldLockFilterChangedReuest == false)
            {
                updateFilterCells(model);
            }

            // A clone, so later edits to the applied model do not change the snapshot used for
            // comparison.
            initFilter = model != null ? model.CloneByProto() : null;
            ActiveFilter = model;

            if (!isApplyingFilter)
            {
                updateFilterModel(model);
            }

            reportFilterObserver.OnReportFiltersStateChanged(createFilterSate(), true);
        }

        /// <summary>
        /// Null on either side stands for the all-hands filter. For example, snapshot null and a
        /// candidate that still hits all hands count as unmodified; snapshot null and a candidate
        /// with a room set count as modified.
        /// </summary>
        private bool isFilterModified(ReportFilter model)
        {
            if (initFilter == null)
            {
                if (model == null)
                    return false;

                return !model.HitsAllHands();
            }

            if (model == null)
                return !initFilter.HitsAllHands();

            return !model.Equals(initFilter);
        }

        /// <summary>
        /// Null becomes a new default ReportFilter, so the editor always holds a model. The
        /// existing view model is reused when there is one, and created only on first use.
        /// </summary>
        private void updateFilterModel(ReportFilter model)
        {
            if (model == null)
            {
                model = new ReportFilter();
            }

            if (ReportFilter != null)
            {
                ReportFilter.Model = model;
                ReportFilter.SetModel(model);
            }
            else
            {
                ReportFilter = new ReportFilterViewModel(model, true, null);
            }
        }

        /// <summary>
        /// The collection is cleared in place so bindings keep the same instance; a null model
        /// leaves it empty.
        /// </summary>
        private void updateFilterCells(ReportFilter model)
        {
            FilterCells.Clear();

            if (model != null)
                FilterCells.AddRange(getFilterCells(model));
        }

        /// <summary>
        /// A custom filter is reported only when no file is active and the applied filter narrows
        /// the hands; otherwise CustomFilter is null. File names are taken from the dialog's
        /// current last-filters list.
        /// </summary>
        private ReportFiltersStateInfo createFilterSate()
        {
            if (filtersState == null)
                filtersState = new ReportFiltersStateInfo();

            filtersState.CustomFilter = ActiveFileFilter == null && ActiveFilter != null && ActiveFilter.HitsAllHands() == false
                ? ActiveFilter
                : null;

            filtersState.ActiveFilterFile = ActiveFilterFilePath;
            filtersState.LastFiltersFiles = LastFiltersDialog.LastFilters.Select(x => x.Model.FileName).ToList();

            return filtersState;
        }

        public string ActiveFilterFilePath
        {
            get
            {
                return ActiveFileFilter?.FileName;
            }
        }

        public ReportFilter ActiveFilter
        {
            get { return activeFilter; }
            private set { activeFilter = value; }
        }

        /// <summary>
        /// The file dialog saves what the popup shows, applied or not, built fresh.
        /// </summary>
        ReportFilter IActiveReportFilterProvider.ActiveFilter => ReportFilter.GetModel(new ReportFilter());

        /// <summary>
        /// Lazily yields one chip per field that differs from a freshly built default filter. Each
        /// chip pairs a label with an action that resets only that field to its default on the
        /// ReportFilter it is given, which cellRemoved then applies.
        /// </summary>
        private IEnumerable<ReportFilterCellViewModel> getFilterCells(ReportFilter filter)
        {
            var defFilter = new ReportFilter();
            var defHandFilter = defFilter.ReportHandDataFilter;
            var defTrnyFilter = defFilter.TournamentInfoFilter;
            
            var handFilter = filter.ReportHandDataFilter;

            // Room holds a value whenever it differs from the default, so reading Value here
            // relies on the default room being null.
            if (handFilter.Room != defHandFilter.Room)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.Room, handFilter.Room.Value.FullName()),
                    x => x.ReportHandDataFilter.Room = defHandFilter.Room);

            // Ranges yield a chip only when Overlaps against the default range returns false.
            if (handFilter.FishCount.Overlaps(defHandFilter.FishCount) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.FishCount, handFilter.FishCount.ToStringRounded()), x => x.ReportHandDataFilter.FishCount = defHandFilter.FishCount);

            if (handFilter.BbAmount.Overlaps(defHandFilter.BbAmount) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.BigBlindSize, handFilter.BbAmount.ToStringRounded()), x => x.ReportHandDataFilter.BbAmount = defHandFilter.BbAmount);

            if (handFilter.PlayersInHand.Overlaps(defHandFilter.PlayersInHand) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.PlayersInHand, handFilter.PlayersInHand.ToStringRounded()), x => x.ReportHandDataFilter.PlayersInHand = defHandFilter.PlayersInHand);

            if (handFilter.TableSize.Overlaps(defHandFilter.TableSize) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.TableSize, handFilter.TableSize.ToStringRounded()), x => x.ReportHandDataFilter.TableSize = defHandFilter.TableSize);

            if (handFilter.InitialStacksize.Overlaps(defHandFilter.InitialStacksize) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", PopupHudEditor.InitialStacksize, handFilter.InitialStacksize.ToStringRounded()), x => x.ReportHandDataFilter.InitialStacksize = defHandFilter.InitialStacksize);

            if (handFilter.DistanceToFish != null)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.DistanceToFish, handFilter.DistanceToFish), x => x.ReportHandDataFilter.DistanceToFish = null);

            if (handFilter.MaxFishVpip.Overlaps(defHandFilter.MaxFishVpip) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.FishVpip, handFilter.MaxFishVpip.ToStringRounded()), x => x.ReportHandDataFilter.MaxFishVpip = defHandFilter.MaxFishVpip);

            if (handFilter.CurrentSessionLengthMinutes.Overlaps(defHandFilter.CurrentSessionLengthMinutes) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.CurrentSessionLengthMinutes, handFilter.CurrentSessionLengthMinutes.ToStringRounded()), x => x.ReportHandDataFilter.CurrentSessionLengthMinutes = defHandFilter.CurrentSessionLengthMinutes);

            // Both hours at zero means no hour filter. For example, left 8 and right 17 produce
            // the label "08:00-17:00", and removing the chip sets both back to zero.
            if (handFilter.DatePlayedHourLeft != 0 || handFilter.DatePlayedHourRight != 0)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}:00-{2}:00", Poker.DateTimeHourPlayed, handFilter.DatePlayedHourLeft.ToString("00"), handFilter.DatePlayedHourRight.ToString("00")), x =>
                {
                    x.ReportHandDataFilter.DatePlayedHourLeft = 0;
                    x.ReportHandDataFilter.DatePlayedHourRight = 0;
                });

            if (handFilter.IsZoom)
                yield return new ReportFilterCellViewModel(Poker.IsZoom, x => x.ReportHandDataFilter.IsZoom = false);
            if (handFilter.IsCap)
                yield return new ReportFilterCellViewModel(Poker.IsCap, x => x.ReportHandDataFilter.IsCap = false);

            if (handFilter.IsRegularTable)
                yield return new ReportFilterCellViewModel(Poker.RegularTable, x => x.ReportHandDataFilter.IsRegularTable = false);
            if (handFilter.IsLimit)
                yield return new ReportFilterCellViewModel(Poker.IsLimit, x => x.ReportHandDataFilter.IsLimit = false);

            if (handFilter.IsPotLimit)
                yield return new ReportFilterCellViewModel(Poker.IsPotLimit, x => x.ReportHandDataFilter.IsPotLimit = false);

            if (handFilter.IsNoLimit)
                yield return new ReportFilterCellViewModel(Poker.IsNoLimit, x => x.ReportHandDataFilter.IsNoLimit = false);

            if (handFilter.IsHoldem)
                yield return new ReportFilterCellViewModel(Poker.IsHoldem, x => x.ReportHandDataFilter.IsHoldem = false);
            if (handFilter.IsOmaha)
                yield return new ReportFilterCellViewModel(Poker.IsOmaha, x => x.ReportHandDataFilter.IsOmaha = false);

            // The rebuy range sits on the filter itself rather than on the hand-data part, so its
            // reset action assigns filter.RebuysRange.
            if (filter.IsRebuysRangeDefault == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.Rebuys, filter.RebuysRange.ToStringRounded()),
                    x => x.RebuysRange = defFilter.RebuysRange);
            
            if(handFilter.WentToShowdown != null)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.WentToShowdown, handFilter.WentToShowdown.Value), x => x.ReportHandDataFilter.WentToShowdown = null);

            if (handFilter.SomeonePostedBlindsOutOfQueue)
                yield return new ReportFilterCellViewModel(Poker.BlindPostersOutOfQueue, x => x.ReportHandDataFilter.SomeonePostedBlindsOutOfQueue = false);

            if (handFilter.WonHand)
                yield return new ReportFilterCellViewModel(Poker.WonHand, x => x.ReportHandDataFilter.WonHand = false);

            if (handFilter.IsInPositionFlop)
                yield return new ReportFilterCellViewModel(Poker.IsInPositionFlop, x => x.ReportHandDataFilter.IsInPositionFlop = false);
            if (handFilter.IsOutOfPositionFlop)
                yield return
                    new ReportFilterCellViewModel(Poker.IsOutOfPositionOnFlop, x => x.ReportHandDataFilter.IsOutOfPositionFlop = false);

            if (handFilter.PlayerPositions != defHandFilter.PlayerPositions)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.Positions, handFilter.PlayerPositions.GetDescription()),
                    x => x.ReportHandDataFilter.PlayerPositions = defHandFilter.PlayerPositions);

            if (handFilter.PositionsOfFirstRaiser != defHandFilter.PositionsOfFirstRaiser)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.FirstRaiserPositionLower, handFilter.PositionsOfFirstRaiser.GetDescription()),
                    x => x.ReportHandDataFilter.PositionsOfFirstRaiser = defHandFilter.PositionsOfFirstRaiser);

            // The range string is shortened with CutOverflow(50) so a long range keeps the chip
            // label compact.
            if (handFilter.PreflopRange != null && handFilter.PreflopRange.IsEmpty == false)
                yield return new ReportFilterCellViewModel(handFilter.PreflopRange.ToRangeString().CutOverflow(50), x => x.ReportHandDataFilter.PreflopRange = null);

            // The action-filter chips come from the current popup view model's action filter, so
            // that view model must be set when this sequence is enumerated.
            foreach (var filterCell in ReportFilter.ReportHandDataFilter.ActionFilter.ToFilterCells(handFilter.ActionFilter))
                yield return filterCell;

            // The tournament fields follow the same rule, compared against the default filter's
            // TournamentInfoFilter.
            var trnyFilter = filter.TournamentInfoFilter;

            if (trnyFilter.BuyIn.Overlaps(defTrnyFilter.BuyIn) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.BuyIn, trnyFilter.BuyIn.ToStringRounded()), x => x.TournamentInfoFilter.BuyIn = defTrnyFilter.BuyIn);
            if (trnyFilter.Room != defTrnyFilter.Room)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.Room, trnyFilter.Room.Value.FullName()),
                    x => x.TournamentInfoFilter.Room = defTrnyFilter.Room);
            if (trnyFilter.InitialStacksizeInBb.Overlaps(defTrnyFilter.InitialStacksizeInBb) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.InitialTrnyStacksizeInBb, trnyFilter.InitialStacksizeInBb.ToStringRounded()), x => x.TournamentInfoFilter.InitialStacksizeInBb = defTrnyFilter.InitialStacksizeInBb);
            if (trnyFilter.TotalPlayers.Overlaps(defTrnyFilter.TotalPlayers) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.TotalPlayerInTrny, trnyFilter.TotalPlayers.ToStringRounded()), x => x.TournamentInfoFilter.TotalPlayers = defTrnyFilter.TotalPlayers);
            if (trnyFilter.TableSize.Overlaps(defTrnyFilter.TableSize) == false)
                yield return new ReportFilterCellViewModel(string.Format("{0}: {1}", Poker.TableSize, trnyFilter.TableSize.ToStringRounded()), x => x.TournamentInfoFilter.TableSize = defTrnyFilter.TableSize);
            if (trnyFilter.HasBounty)
                yield return new ReportFilterCellViewModel(Poker.HasBounty, x => x.TournamentInfoFilter.HasBounty = false);            
        }

        /// <summary>
        /// Only changes to the file that is currently active matter; null or any other file is
        /// ignored.
        /// </summary>
        private void onFilterFileChanged(ReportFilterFileInfo file)
        {
            if (file == null)
                return;

            if (file != ActiveFileFilter)
                return;

            checkReapplyingLoadOnCustomFilter();
        }

        #endregion
    }
}
