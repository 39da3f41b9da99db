/*
 * Keeps, in arrival order, the hands received for one game number, discarding them when a hand
 * with another game number arrives, and tracks whether the configured hero has folded in that
 * game.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Hud
{
    public class TableDynamicHandsFlow
    {
        public bool IsHerosFoldHappened { get; private set; }

        private List<ZenreVex.ParseAndProcess.Hand> hands = new List<ParseAndProcess.Hand>();
        public long СurrentGamenumber;

        public ZenreVex.ParseAndProcess.Hand GetLastHand()
        {
            lock (hands)
            {
                return hands.LastOrDefault();
            }
        }

        public bool IsHandLast(ZenreVex.ParseAndProcess.Hand hand)
        {
            lock (hands)
            {
                return hands.LastOrDefault() == hand;
            }
        }

        public void OnDynamicHandReceived(ZenreVex.ParseAndProcess.Hand hand)
        {
            lock (hands)
            {
                // A new game number empties the list and resets the fold flag before the hand is
                // added, so each game's first hand is kept.
                if (hand.GameNumber != СurrentGamenumber)
                {
                    СurrentGamenumber = hand.GameNumber;
                    hands.Clear();
                    IsHerosFoldHappened = false;
                }

                hands.Add(hand);

                // Once set, the flag stays true until the game number changes.
                if (hand.HeroPlayerByConfig != null && hand.HeroPlayerByConfig.IsFolded)
                {
                    IsHerosFoldHappened = true;
                }
            }
        }
    }
}
