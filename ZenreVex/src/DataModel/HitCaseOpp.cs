namespace ZenreVex.DataModel
{
    /// <summary>
    /// How a player's hand met a filter: Opp when the filter's spot was reached, Case when the
    /// player took the filter's action there, Hit when the whole filter matched.
    /// </summary>
    public class HitCaseOpp
    {
        public bool Hit;
        public bool Case;
        public bool Opp;
    }
}
