namespace ZenreVex.RangeResearch
{
    public partial class RangeReportBuilder
    {
        /// <summary>
        /// The observer, which may be null, is told of every step of the builds.
        /// </summary>
        public RangeReportBuilder(IRangeReportBuildObserver observer)
        {
            this.observer = observer;
        }
    }
}
