/*
 * Gives the tournament summary builder its source of player statistics and its tournament info
 * repository.
 */
using ZenreVex.Database;

namespace ZenreVex.Import.Helpers
{
    public partial class TournamentSummaryBuildHelper
    {
        /// <summary>
        /// Both arguments are kept as given, with no null check.
        /// </summary>
        public TournamentSummaryBuildHelper(IPsdForTournamentSummaryProvider psdProvider, TournamentInfoRepository tournamentInfoProvider)
        {
            _psdProvider = psdProvider;
            _tournamentInfoProvider = tournamentInfoProvider;
        }
    }
}
