/*
 * Holds the display state for one cash session. Init copies the session's start, end and winnings,
 * derives its length, and builds a win graph and a hand-tabs view model from the session's hands.
 * Every public setter raises PropertyChanged, so rerunning Init updates all bound views at once. A
 * refresh clears IsRefreshRequired, reruns Init on the stored session, waits for the new graph to
 * load, then announces the refresh through the event aggregator.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using Common.Mediator;
using ZenreVex.Common;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    public partial class CashSessionViewModel : ObservableObject
    {
        /// <summary>
        /// Init builds the hand tabs from this property's current value, so it has to be set before
        /// Init runs.
        /// </summary>
        private IPlayersProvider _players;
        /// <summary>
        /// Kept so that a refresh can rebuild every derived property from the same session.
        /// </summary>
        private CashSession _cashSession;

        private DateTime _dateStarts;
        private DateTime _dateEnds;
        private TimeSpan _length;
        private WinningsData _winningsData;

        private WinGraphReportViewModel _graph;
        private HandsTabsViewModel _hands;
        private bool _isRefreshRequired;

        public IPlayersProvider Players
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _players; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _players = value; }
        }

        public CashSession CashSession
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cashSession; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _cashSession = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init(CashSession session, IPlayersProvider players)
        {
            CashSession = session;
            Graph = new WinGraphReportViewModel(session.HandDatas, false);
            DateStarts = session.DateStarts;
            DateEnds = session.DateEnds;
            WinningsData = session.WinningsData;
            // The length is computed here, not copied: a session from 20:00 to 21:30 gets a Length
            // of 1 hour 30 minutes, and it would be negative if DateEnds came before DateStarts.
            Length = session.DateEnds - session.DateStarts;
            // The hand tabs receive Players wrapped in a FirstHitePlayerProvider, and a new tabs
            // object replaces the old one on every Init.
            Hands = new HandsTabsViewModel(session.HandDatasCloned(), new FirstHitePlayerProvider(Players), null, null);
        }

        public DateTime DateStarts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateStarts; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateStarts = value;
                RaisePropertyChanged(nameof(DateStarts));
            }
        }

        public DateTime DateEnds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateEnds; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateEnds = value;
                RaisePropertyChanged(nameof(DateEnds));
            }
        }

        public TimeSpan Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _length; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _length = value;
                RaisePropertyChanged(nameof(Length));
            }
        }

        public WinningsData WinningsData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _winningsData; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _winningsData = value;
                RaisePropertyChanged(nameof(WinningsData));
            }
        }

        public WinGraphReportViewModel Graph
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _graph; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _graph = value;
                RaisePropertyChanged(nameof(Graph));
            }
        }

        public HandsTabsViewModel Hands
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hands; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hands = value;
                RaisePropertyChanged(nameof(Hands));
            }
        }

        /// <summary>
        /// Gates refreshing: IsRefreshEnabled returns this flag and RefreshExecuted clears it, so
        /// nothing in this class turns it back on.
        /// </summary>
        public bool IsRefreshRequired
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isRefreshRequired; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isRefreshRequired = value;
                RaisePropertyChanged(nameof(IsRefreshRequired));
            }
        }


        public ICommand RefreshCommand { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void RefreshExecuted()
        {
            // Cleared before the reload, so IsRefreshEnabled reports false while the graph is
            // still loading.
            IsRefreshRequired = false;
            Init(CashSession, Players);
            // The publish waits for LoadAsync to finish, so CashSessionRefreshed subscribers
            // receive this view model only after its new graph has loaded.
            await Graph.LoadAsync();
            Workflow.EventAggregator.GetEvent<CashSessionRefreshed>().Publish(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsRefreshEnabled()
        {
            return IsRefreshRequired;
        }
    }
}
