using System;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// What a dragged HUD element is: the same element of the same seat on tables of the same room,
    /// game and size. Elements with equal parameters move together on every table, and the user's
    /// offset saved for one applies to all of them.
    /// </summary>
    public class HudDeltaParams
    {
        public Rooms Room { get; set; }
        public GameType GameType { get; set; }
        public int TableSize { get; set; }
        public int SeatNmb { get; set; }
        public Guid ElementGuid { get; set; }
        public bool IsReplayer { get; set; }
        public bool IsShownCards { get; set; }

        /// <summary>
        /// Equal in everything but whether the element is in the replayer.
        /// </summary>
        public bool EqualsIgnoringIsReplayer(HudDeltaParams other)
        {
            return other != null && Room == other.Room && TableSize == other.TableSize && SeatNmb == other.SeatNmb
                   && ElementGuid == other.ElementGuid && IsShownCards == other.IsShownCards
                   && IsSameGame(GameType, other.GameType);
        }

        public override bool Equals(object obj)
        {
            return obj is HudDeltaParams other && EqualsIgnoringIsReplayer(other) && IsReplayer == other.IsReplayer;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Room, TableSize, SeatNmb, ElementGuid, IsShownCards, IsReplayer);
        }

        /// <summary>
        /// Games are the same when their kinds are: Hold'em or Omaha, the limit, cash or tournament,
        /// fast-fold and cap.
        /// </summary>
        private static bool IsSameGame(GameType a, GameType b)
        {
            if (a == null || b == null)
                return a == b;
            return a.IsHoldem == b.IsHoldem && a.IsOmaha == b.IsOmaha && a.IsLimit == b.IsLimit && a.IsPotLimit == b.IsPotLimit
                   && a.IsNoLimit == b.IsNoLimit && a.IsTourney == b.IsTourney && a.IsCash == b.IsCash && a.IsZoom == b.IsZoom
                   && a.IsCap == b.IsCap;
        }
    }
}
