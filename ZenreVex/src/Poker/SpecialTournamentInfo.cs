/*
 * Plain data for a tournament's name, buy-in, rake, currency and MTT flag.
 */
namespace ZenreVex.Poker
{
    public class SpecialTournamentInfo
    {
        public string Name;

        public double BuyIn;

        public double Rake;

        public Currencies Currency;

        public bool IsMtt;
    }
}
