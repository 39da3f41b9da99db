using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The winnings report of one player: his cash or tournament hands that pass the report
    /// filter, grouped by the chosen policy into rows with the hands' results summed.
    /// </summary>
    public class ReportsViewModel : ObservableObject, IReportFiltersStateChangedObserver
    {
        private readonly PlayerStatisticsData psd;
        private ReportGroupingOption selectedGrouping;
        private bool isTourney;
        private List<WinningsReportRow> rows = new List<WinningsReportRow>();
        private readonly IPlayersProvider players;
        private List<CashSessionViewModel> sessions = new List<CashSessionViewModel>();
        private CashSessionViewModel selectedSession;
        private List<LastTournamentsReportRow> lastTournaments = new List<LastTournamentsReportRow>();
        private List<TournamentWinningsRow> buyinRows = new List<TournamentWinningsRow>();

        /// <summary>
        /// players: whose hands these are (the cash sessions' hands name them); by default the
        /// psd's player.
        /// </summary>
        public ReportsViewModel(PlayerStatisticsData psd, ReportFiltersStateInfo savedFilterState = null, IPlayersProvider players = null)
        {
            this.psd = psd;
            this.players = players ?? new MultiplePlayerProvider(new List<NicknameRoom> { psd.Player });
            Groupings = new List<ReportGroupingOption>
            {
                new ReportGroupingOption("Results", new ResultsReportPolicy(), null),
                new ReportGroupingOption(Properties.Poker.Rooms, new RoomsReportPolicy(), null),
                new ReportGroupingOption(Properties.Poker.Positions, new PositionsReportPolicy(), new PositionsReportSorter()),
                new ReportGroupingOption(Properties.Poker.Positions + " (9max)", new PositionsFullRingReportPolicy(), new PositionsReportSorter()),
                new ReportGroupingOption(Properties.Poker.BigBlindSize, new BbAmountReportPolicy(), null),
                new ReportGroupingOption(Properties.Poker.FishCount, new FishCountReportPolicy(), new FishCountReportSorter()),
                new ReportGroupingOption("Stack size", new StacksizeReportPolicy(), new StacksizeReportSorter(), new StacksizeReportRowTitleConverter()),
                new ReportGroupingOption("Big pots", new BigPotsReportPolicy(), null)
            };
            selectedGrouping = Groupings[0];
            Filter = new ReportFilterStateViewModel(this, savedFilterState);
            Refresh();
        }

        public ReportFilterStateViewModel Filter { get; }

        public List<ReportGroupingOption> Groupings { get; }

        public ReportGroupingOption SelectedGrouping
        {
            get => selectedGrouping;
            set
            {
                selectedGrouping = value;
                RaisePropertyChanged("SelectedGrouping");
                Refresh();
            }
        }

        public bool IsTourney
        {
            get => isTourney;
            set
            {
                isTourney = value;
                RaisePropertyChanged("IsTourney");
                Refresh();
            }
        }

        public List<WinningsReportRow> Rows
        {
            get => rows;
            private set
            {
                rows = value;
                RaisePropertyChanged("Rows");
            }
        }

        /// <summary>
        /// The cash sessions of the filtered hands; none for tournaments.
        /// </summary>
        public List<CashSessionViewModel> Sessions
        {
            get => sessions;
            private set
            {
                sessions = value;
                RaisePropertyChanged("Sessions");
            }
        }

        /// <summary>
        /// The session whose detail is shown; its graph and hands load when it is chosen.
        /// </summary>
        public CashSessionViewModel SelectedSession
        {
            get => selectedSession;
            set
            {
                selectedSession = value;
                RaisePropertyChanged("SelectedSession");
                selectedSession?.Graph.LoadAsync();
                selectedSession?.Hands.LoadAsync();
            }
        }

        /// <summary>
        /// The tournaments of the filtered hands, the latest first; none for cash.
        /// </summary>
        public List<LastTournamentsReportRow> LastTournaments
        {
            get => lastTournaments;
            private set
            {
                lastTournaments = value;
                RaisePropertyChanged("LastTournaments");
            }
        }

        /// <summary>
        /// The net won of those tournaments by buy-in.
        /// </summary>
        public List<TournamentWinningsRow> BuyinRows
        {
            get => buyinRows;
            private set
            {
                buyinRows = value;
                RaisePropertyChanged("BuyinRows");
            }
        }

        /// <summary>
        /// The filter's state is kept in its settings file for the next window.
        /// </summary>
        public void OnReportFiltersStateChanged(ReportFiltersStateInfo state, bool toRefreshReports)
        {
            state.Save();
            if (toRefreshReports)
                Refresh();
        }

        /// <summary>
        /// Builds the rows again from the player's hands of the chosen kind, in date order.
        /// </summary>
        public void Refresh()
        {
            // The constructor refreshes once the filter exists; an earlier call comes from the
            // filter's own start.
            if (Filter == null)
                return;

            var reportData = psd.GetReportData();
            List<ReportHandData> hands;
            lock (reportData.LockObject)
            {
                hands = (IsTourney ? reportData.TourneysDatas : reportData.CashDatas).ToList();
            }

            var filter = Filter.ActiveFilter;
            if (filter != null && !filter.HitsAllHands())
            {
                var helper = new ReportFilterHelper(filter, psd, IsTourney);
                hands = hands.Where(helper.ProcessReportHandData).ToList();
            }

            Rows = BuildRows(hands, SelectedGrouping);
            Sessions = IsTourney ? new List<CashSessionViewModel>()
                : SessionsHelper.GetCashSessions(hands).Select(x => new CashSessionViewModel(x, players)).ToList();
            LastTournaments = IsTourney ? GetLastTournaments(hands) : new List<LastTournamentsReportRow>();
            BuyinRows = BuildBuyinRows(LastTournaments);
        }

        /// <summary>
        /// One row per known tournament of the hands, with its net won in dollars: the prize less
        /// the buy-ins (without a summary, the one buy-in is lost). A tournament starts at its
        /// summary's date, or else at its first hand.
        /// </summary>
        private List<LastTournamentsReportRow> GetLastTournaments(List<ReportHandData> hands)
        {
            var tournamentInfos = Workflow.Get<TournamentInfoRepository>();
            var result = new List<LastTournamentsReportRow>();
            foreach (long tournamentId in hands.Select(h => h.TournamentId).Distinct())
            {
                TournamentInfo info = tournamentInfos?.Get(tournamentId);
                if (info == null)
                    continue;

                PlayerTournamentSummary summary = psd.TournamentSummaries.GetSummary(tournamentId);
                double netWon = (summary?.Prize ?? 0) - ((summary?.TotalMoneyInvested(info) ?? info.BuyIn) ?? 0);
                result.Add(new LastTournamentsReportRow { TournamentInfo = info, Summary = summary, Type = TournamentType.FromTournamentInfo(info), NetWon = netWon.ConvertCurrencies(info.Currency, Currencies.USD) });
            }

            return result.OrderByDescending(r => r.Summary?.DateStart ?? r.GetReportHandDatas(hands).First().Date).ToList();
        }

        /// <summary>
        /// The tournaments' net won summed by buy-in, the cheapest first. The buy-in's total is the
        /// tournament's whole price; its rake, while unknown, counts as none.
        /// </summary>
        public static List<TournamentWinningsRow> BuildBuyinRows(IEnumerable<LastTournamentsReportRow> tournaments)
        {
            var result = tournaments
                .GroupBy(t => new BuyinRake { BuyIn = t.TournamentInfo.BuyIn - (t.TournamentInfo.Rake ?? 0), Rake = t.TournamentInfo.Rake ?? 0, Currency = t.TournamentInfo.Currency })
                .Select(g => new TournamentWinningsRow { Title = g.Key, NetWon = g.Sum(t => t.NetWon) })
                .ToList();
            result.Sort(new BuyinReportSorter().Compare);
            return result;
        }

        /// <summary>
        /// One row per group key, sorted by the grouping's sorter where it has one.
        /// </summary>
        public static List<WinningsReportRow> BuildRows(IEnumerable<ReportHandData> hands, ReportGroupingOption grouping)
        {
            var converter = grouping.TitleConverter;
            var result = hands.GroupBy(grouping.Policy.GetGroup)
                .Select(g => (WinningsReportRow)new WinningsData(g)
                {
                    Title = g.Key,
                    TitleText = converter != null && converter.CanConvert(g.Key) ? converter.Convert(g.Key) : g.Key?.ToString(),
                    IsTourney = g.First().IsTourney
                })
                .ToList();

            if (grouping.Sorter != null)
                result.Sort((x, y) => grouping.Sorter.Compare(x, y));

            return result;
        }
    }
}
