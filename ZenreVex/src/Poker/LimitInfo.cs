namespace ZenreVex.Poker
{
    /// <summary>
    /// Stakes of a table for telemetry: the kind of game, the tournament buy-in or the cash big
    /// blind, in cents.
    /// </summary>
    public class LimitInfo
    {
        public bool IsTourney { get; set; }
        public bool IsLimitCash { get; set; }
        public bool IsNoLimitCash { get; set; }
        public int BuyInInCents { get; set; }
        public int BbInCents { get; set; }
    }
}
