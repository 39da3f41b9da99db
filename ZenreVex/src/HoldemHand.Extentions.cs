/*
 * Converts a HoldemHand.Hand.HandTypes value into the matching PokerHands value, called as an
 * extension method on the hand type.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex
{
    public static class HoldemHandExtentions
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own stack frame and
        /// shows up in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PokerHands ToPokerHands(this HoldemHand.Hand.HandTypes hhtype)
        {
            // The mapping goes by explicit case, not by numeric value, so the two enums need not
            // share ordering or underlying numbers.
            switch (hhtype)
            {
                case HoldemHand.Hand.HandTypes.Flush:
                    return PokerHands.Flush;
                // Member names differ here and below: FourOfAKind becomes Quads, Trips becomes
                // ThreeOfAKind, and TwoPair becomes TwoPairs.
                case HoldemHand.Hand.HandTypes.FourOfAKind:
                    return PokerHands.Quads;
                case HoldemHand.Hand.HandTypes.FullHouse:
                    return PokerHands.FullHouse;
                case HoldemHand.Hand.HandTypes.HighCard:
                    return PokerHands.HighCard;
                case HoldemHand.Hand.HandTypes.Pair:
                    return PokerHands.Pair;
                case HoldemHand.Hand.HandTypes.Straight:
                    return PokerHands.Straight;
                case HoldemHand.Hand.HandTypes.StraightFlush:
                    return PokerHands.StraightFlush;
                case HoldemHand.Hand.HandTypes.Trips:
                    return PokerHands.ThreeOfAKind;
                case HoldemHand.Hand.HandTypes.TwoPair:
                    return PokerHands.TwoPairs;
                default:
                    // Any value outside the nine listed cases, such as an undefined integer cast
                    // to the enum, throws an ArgumentException with no message.
                    throw new ArgumentException();
            }
        }
    }
}
