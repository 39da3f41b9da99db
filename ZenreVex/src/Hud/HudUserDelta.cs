/*
 * Stores a saved position offset for one HUD element at one seat. Hits decides whether that offset
 * applies to a given HudDeltaParams.
 */
using ZenreVex.Poker;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Hud
{
    public class HudUserDelta
    {
        public Rooms Room;
        public GameType GameType;
        public int TableSize;
        public int SeatNmb;

        public Point Delta;

        public Guid ElementGuid;

        public bool IsReplayer;

        public bool IsShownCards;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Hits (HudDeltaParams pars)
        {
                // Room, table size, game type, seat, element and shown-cards state must all be
                // equal.
                bool matches = (Room==pars.Room) && (TableSize==pars.TableSize) && GameType.Equals(pars.GameType) && (SeatNmb==pars.SeatNmb)
                    && ElementGuid.Equals (pars.ElementGuid) && pars.IsShownCards==IsShownCards;

                // With this setting on, a replayer delta never matches. pars.IsReplayer is
                // ignored, so live-game offsets serve both cases.
                if (Config.ConfigReplayer.I.SynscronizeHUDWithRealGame)
                    return matches && !IsReplayer;

                // Otherwise the replayer flags must also agree.
                if (matches)
                    return IsReplayer==pars.IsReplayer;

            return false;
        }
    }
}
