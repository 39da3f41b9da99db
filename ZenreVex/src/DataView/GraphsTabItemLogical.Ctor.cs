using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public partial class GraphsTabItemLogical
    {
        /// <summary>
        /// The graphs tab of a player's popup: his cash or tournament win graphs by period.
        /// </summary>
        public GraphsTabItemLogical(PlayerStatisticsData playerStatisticsData, bool isTournament)
        {
            _playerStatisticsData = playerStatisticsData;
            _isTournament = isTournament;
            // The tab has no logical children (its content is made with it), but the popup's
            // build reads its FirstChild.
            Children = new System.Collections.Generic.List<FrameworkElementLogical>();
        }
    }
}
