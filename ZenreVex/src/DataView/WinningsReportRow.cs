using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a winnings report: the group key the hands were grouped by (see
    /// IReportGroupPolicy) and the results of those hands summed (amounts in the main currency's
    /// units for cash, as the hands' cents divided by 100; in chips for tournaments).
    /// </summary>
    public class WinningsReportRow
    {
        public object Title { get; set; }

        /// <summary>
        /// The title as shown: the grouping's converter's text, or the key's own.
        /// </summary>
        public string TitleText { get; set; }

        public WinGraphVector Winnings { get; set; }

        public bool IsTourney { get; set; }

        private double Unit => IsTourney ? 1 : 100;

        public int HandsCount => Winnings.HandsCount;

        public double AmountWon => Winnings.AmountWon / Unit;

        public double AmountWonInBB => Winnings.AmountWonInBB;

        public double AmountWonAtSD => Winnings.AmountWonAtSD / Unit;

        public double AllinEV => Winnings.AllinEV / Unit;
    }
}
