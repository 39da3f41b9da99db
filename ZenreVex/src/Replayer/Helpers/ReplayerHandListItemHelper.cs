/*
 * Builds replayer list rows from parsed hands: each row copies the hand, its final pot and
 * showdown flag, then adds the named hero's DidVpip flag and winnings when that player is found.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer.Helpers {
    public class ReplayerHandListItemHelper {
        public static IEnumerable<ReplayerHandListItem> Convert(IEnumerable<Hand> hands, string heroname) {
            // The Select is deferred, so rows are rebuilt each time the result is enumerated.
            return hands.Select(x => Convert(x, heroname));
        }

        public static ReplayerHandListItem Convert(Hand hand, string heroname) {
            var item = new ReplayerHandListItem { Hand = hand, FinalPot = hand.FinalPotSize, HasShowdown = hand.HasShowDown };

            var hero = hand.FindPlayer(heroname);
            if (hero == null)
                return item;

            item.HeroDidVpip = hero.DidVpip;
            // HeroAmountWon keeps its default unless DidVpip is true.
            if (hero.DidVpip)
                item.HeroAmountWon = hero.AmountWonInHand;

            return item;
        }
    }
}
