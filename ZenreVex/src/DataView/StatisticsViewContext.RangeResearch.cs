using ZenreVex.RangeResearch;

namespace ZenreVex.DataView
{
    public partial class StatisticsViewContext
    {
        /// <summary>The range research report the view belongs to, when IsRangeResearchReport.</summary>
        public RangeReport RangeReseachReport { get; set; }
    }
}
