using ProtoBuf;
using ZenreVex.DataModel;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The base stats a report's players must have: their hands, VPIP, PFR and limp (in percent),
    /// each within its range; a missing range takes any value.
    /// </summary>
    [ProtoContract]
    public class BaseStatsRange
    {
        [ProtoMember(1)]
        public Range Hands;

        [ProtoMember(2)]
        public Range Vpip;

        [ProtoMember(3)]
        public Range Pfr;

        [ProtoMember(4)]
        public Range Limp;

        public static Range DefaultHands => Range.ZeroToInf;

        public static Range DefaultPercents => Range.ZeroTo100;

        /// <summary>
        /// True when no range leaves out any player.
        /// </summary>
        public bool IsAll => TakesAll(Hands, DefaultHands) && TakesAll(Vpip, DefaultPercents) && TakesAll(Pfr, DefaultPercents) && TakesAll(Limp, DefaultPercents);

        /// <summary>
        /// Whether the player's base stats lie in the ranges; a player without base stats has
        /// none of them yet, so counts with zeros.
        /// </summary>
        public bool Contains(BaseStats stats)
        {
            stats = stats ?? new BaseStats();
            return Fits(Hands, stats.Hands) && Fits(Vpip, stats.Vpip) && Fits(Pfr, stats.Pfr) && Fits(Limp, stats.Limp);
        }

        private static bool Fits(Range range, double value) => range == null || range.Contains(value);

        private static bool TakesAll(Range range, Range all) => range == null || range.Overlaps(all);
    }
}
