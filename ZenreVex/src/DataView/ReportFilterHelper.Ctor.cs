using Common;
using ZenreVex.DataModel;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    public partial class ReportFilterHelper
    {
        /// <summary>
        /// A helper for one run over one player's hands of one kind (cash or tournaments).
        /// allowZeroHands turns the session-length check off; hands lists skip the tournament
        /// details and sessions lists the rebuys.
        /// </summary>
        public ReportFilterHelper(ReportFilter filter, PlayerStatisticsData stats, bool isTourney, bool allowZeroHands = false, bool isHandsList = false, bool isSessionsList = false)
        {
            _filter = filter;
            _stats = stats;
            _isTourney = isTourney;
            _allowZeroHands = allowZeroHands;
            _isHandsList = isHandsList;
            _isSessionsList = isSessionsList;
            _tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();
        }
    }
}
