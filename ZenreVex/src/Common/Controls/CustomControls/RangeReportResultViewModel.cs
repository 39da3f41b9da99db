using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// A range report's result as its tab shows it: the players found and, for each stat the
    /// report shows, the value, cases and opportunities of them all. The data can be seen in
    /// another game type; it is then read through the reports' service. Marking it not loaded
    /// (IsLoaded = false) reads it again, by the report its header holds now. The data can also
    /// be opened in the report's popup (ShowPopupCommand).
    /// </summary>
    public class RangeReportResultViewModel : ObservableObject, IReportLoadingObserver
    {
        private bool _isLoaded;
        private bool _isSelected;
        private GameTypeOption _gameType;
        private List<StatRow> _stats = new List<StatRow>();
        private int _playersLoaded;

        public RangeReportResultViewModel(RangeReportResult reportResult)
        {
            Result = reportResult;
            _gameType = ConfigGameTypes.I.FindGameType(reportResult.Header.Report.GameTypeOptionId);
            Load(false);
        }

        public RangeReportResult Result { get; }

        public List<NicknameRoom> Players => Result.Data?.FoundPlayers ?? new List<NicknameRoom>();

        public List<GameTypeOption> AvailableGameTypes => ConfigGameTypes.I.GameTypes;

        /// <summary>
        /// The game type the stats are shown in; another one reads them again.
        /// </summary>
        public GameTypeOption GameType
        {
            get => _gameType;
            set
            {
                _gameType = value;
                RaisePropertyChanged(nameof(GameType));
                IsLoaded = false;
            }
        }

        public List<StatRow> Stats
        {
            get => _stats;
            private set
            {
                _stats = value;
                RaisePropertyChanged(nameof(Stats));
            }
        }

        /// <summary>
        /// Players whose data was read while the result was last loaded.
        /// </summary>
        public int PlayersLoaded => _playersLoaded;

        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                _isLoaded = value;
                RaisePropertyChanged(nameof(IsLoaded));
                if (!value)
                    Load(true);
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Opens the data shown in the report's popup, pinned (see MainPopupView).
        /// </summary>
        public ICommand ShowPopupCommand => new RelayCommand(() =>
        {
            StatisticsViewContext context = GetPopupContext();
            if (context.PopupProfile?.Popup != null)
                ManualPopupHelper.OpenMainPopup(GetPopupData(), context, context.PopupProfile);
        }, () => Result.Data?.Data != null);

        /// <summary>
        /// The report's popup: its custom popup, one page of its custom filter's diagram, or the
        /// chosen popup profile.
        /// </summary>
        public StatisticsViewContext GetPopupContext()
        {
            RangeReport report = Result.Header.Report;
            PopupProfile profile = report.IsCustomFilterReport ? new PopupProfile { Popup = new Popup(GetSingleStatPage(report.CustomFilter)) }
                : report.IsCustomPopupReport ? new PopupProfile { Popup = report.CustomPopup }
                : report.PopupProfileId.GetEntity<PopupProfile>();
            return new StatisticsViewContext
            {
                IsMainPopup = !report.IsCustomFilterReport,
                IsRangeResearchReport = true,
                IsRangeResearchSingleStatReport = report.IsCustomFilterReport,
                RangeReseachReport = report,
                RangeResearchReportCustomFilter = report.CustomFilter,
                PopupProfile = profile,
                NoteGroups = StatisticsPopupService.GetNoteGroups(profile),
            };
        }

        /// <summary>
        /// The found players' stats together, in the game type shown, as those of one player named
        /// after the report (the popup's title; the popup's hands find their player by the filter).
        /// </summary>
        public StatisticsViewData GetPopupData()
        {
            var player = new NicknameRoom { Nickname = Result.Header.Report.Name ?? string.Empty };
            return new StatisticsViewData { Player = player, Psd = new PlayerStatisticsData { Player = player }, GameTypeOption = _gameType, GameTypeStatData = Result.Data?.Data };
        }

        /// <summary>
        /// The filter's range diagram when it is a preflop filter, else its postflop diagram.
        /// </summary>
        private static StatPage GetSingleStatPage(Filter filter)
        {
            ProtoObject content = filter.IsPreflopFilter()
                ? new PreflopDiagramOptions(filter.Id) { SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id }
                : new StatsTable { RowCount = 1, ColumnCount = 1, Cells = new List<StatsTableCell> { new StatsTableCell { Content = new PostflopDiagramCellContent { FilterId = filter.Id } } } };
            return new StatPage { Name = filter.Name, StatPageItems = { new StatPageItem { Content = content } } };
        }

        public void OnPlayerDataLoaded()
        {
            _playersLoaded++;
        }

        /// <summary>
        /// Reads the stored data again when asked (in the game type shown), then makes a row for
        /// each stat the report shows.
        /// </summary>
        private void Load(bool read)
        {
            RangeReport report = Result.Header.Report;
            if (read)
            {
                _playersLoaded = 0;
                Result.Data = Workflow.Get<IRangeResearchDbService>().GetReportData(report.Id, _gameType?.Id ?? report.GameTypeOptionId, this) ?? Result.Data;
            }

            GameTypeStatData data = Result.Data?.Data;
            Stats = GetShownFilters(report).Select(x => new StatRow(x, data?.GetStatData(x.Id))).ToList();
            RaisePropertyChanged(nameof(Players));
            RaisePropertyChanged(nameof(PlayersLoaded));
            IsLoaded = true;
        }

        private static IEnumerable<Filter> GetShownFilters(RangeReport report)
        {
            if (report.IsCustomFilterReport || report.IsCustomPopupReport)
                return report.StatsToCalculate;

            Popup popup = report.PopupProfileId.GetEntity<PopupProfile>()?.Popup;
            return popup?.GetFiltersToImport(false).Distinct().GetFilters().NotNull() ?? Enumerable.Empty<Filter>();
        }

        /// <summary>
        /// One stat of the result: its filter's name and the players' cases of their
        /// opportunities.
        /// </summary>
        public class StatRow
        {
            public StatRow(Filter filter, StatData data)
            {
                Name = filter.Name;
                Cases = data?.Cases ?? 0;
                Opportunities = data?.Opportunities ?? 0;
                Value = data?.StatValue.Value;
            }

            public string Name { get; }

            public double? Value { get; }

            public int Cases { get; }

            public int Opportunities { get; }
        }
    }
}
