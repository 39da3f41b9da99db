using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// One action of a live hand. Amount is the chips called for a call, the bet for a bet and the
    /// raise-to total on the street for a raise; zero for a check or a fold.
    /// </summary>
    public class ActionDataLive
    {
        public int SeatNmb;
        public ActionTypes ActionType;
        public double Amount;
    }
}
