using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// A range report's result as its tab shows it: the players found and, for each stat the
    /// report shows, the value, cases and opportunities of them all. The data can be seen in
    /// another game type; it is then read through the reports' service. Marking it not loaded
    /// (IsLoaded = false) reads it again, by the report its header holds now.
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
