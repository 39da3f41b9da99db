namespace ZenreVex.Replayer
{
    /// <summary>
    /// What the player to act has to pay to call and what he can win: the pot (with all bets) and
    /// the call. Odds is the call's share of the pot after the call, in percent.
    /// </summary>
    public class PotOdds
    {
        public double AmountToCall { get; set; }
        public double Pot { get; set; }

        /// <summary>2 to call into a pot of 6 gives 25.</summary>
        public double Odds => Pot + AmountToCall > 0 ? AmountToCall * 100 / (Pot + AmountToCall) : 0;
    }
}
