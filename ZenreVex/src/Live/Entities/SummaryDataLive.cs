using System.Collections.Generic;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// Money of a finished live hand: what each seat put in (in the order of InitialState.Seats),
    /// and the part of the largest investment nobody matched, returned to UncalledBetSetNmb.
    /// </summary>
    public class SummaryDataLive
    {
        public List<double> Investments = new List<double>();
        public double UncalledBet;
        public int UncalledBetSetNmb;
    }
}
