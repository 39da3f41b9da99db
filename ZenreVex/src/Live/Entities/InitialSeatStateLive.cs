using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A seat at the start of a live hand. SeatNmb is zero-based; PocketCards is null while the
    /// cards are unknown.
    /// </summary>
    public class InitialSeatStateLive
    {
        public int SeatNmb;
        public string Nickname;
        public double Stacksize;
        public bool PostedSmallBlind;
        public bool PostedBigBlind;
        public bool IsHero;
        public PocketCards PocketCards;
    }
}
