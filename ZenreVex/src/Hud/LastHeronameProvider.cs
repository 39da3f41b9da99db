using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The hero of the last hand with a hero that the HUD received from a room, for the room's live
    /// hands whose messages don't name the hero.
    /// </summary>
    public class LastHeronameProvider : IHeronameProvider
    {
        private static readonly Dictionary<Rooms, string> Heronames = new Dictionary<Rooms, string>();
        private readonly Rooms _room;

        public LastHeronameProvider(Rooms room)
        {
            _room = room;
        }

        /// <summary>Remembers the hand's hero for its room; a hand without a hero changes nothing.</summary>
        public static void OnHand(Hand hand)
        {
            if (string.IsNullOrEmpty(hand.Heroname))
                return;
            lock (Heronames)
                Heronames[hand.Room] = hand.Heroname;
        }

        /// <summary>Null until a hand with a hero was received from the room.</summary>
        public string GetHeroname()
        {
            lock (Heronames)
                return Heronames.TryGetValue(_room, out string heroname) ? heroname : null;
        }
    }
}
