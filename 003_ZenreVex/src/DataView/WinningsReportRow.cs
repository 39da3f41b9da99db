using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a winnings report: the group key the hands were grouped by (see
    /// IReportGroupPolicy) and the results of those hands summed (amounts in the main currency).
    /// </summary>
    public class WinningsReportRow
    {
        public object Title { get; set; }

        /// <summary>
        /// The title as shown: the grouping's converter's text, or the key's own.
        /// </summary>
        public string TitleText { get; set; }

        public WinGraphVector Winnings { get; set; }

        public int HandsCount => Winnings.HandsCount;

        public double AmountWon => Winnings.AmountWon;

        public double AmountWonInBB => Winnings.AmountWonInBB;

        public double AmountWonAtSD => Winnings.AmountWonAtSD;

        public double AllinEV => Winnings.AllinEV;
    }
}
