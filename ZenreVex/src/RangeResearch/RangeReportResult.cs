// ReSharper disable once CheckNamespace
namespace ZenreVex.RangeResearch
{
    public class RangeReportResult
    {
        /// <summary>
        /// Both fields stay null until assigned; nothing initializes them here.
        /// </summary>
        public RangeReportResultHeader Header;

        public RangeReportResultData Data;
    }
}
