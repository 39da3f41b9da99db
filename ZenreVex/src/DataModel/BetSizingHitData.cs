using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// How one bet sizing option of a filter met a player's action in a hand.
    /// </summary>
    public class BetSizingHitData
    {
        public int Id;

        public BetSizingOption BetSizingOption;

        public bool Case;

        public bool Opp;
    }
}
