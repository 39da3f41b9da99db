namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of a tournament report, keyed by its Title (a BuyinRake for the buy-in report).
    /// </summary>
    public class TournamentWinningsRow
    {
        public object Title { get; set; }

        public double NetWon { get; set; }
    }
}
