// Stand-in for the HoldemHand hand-evaluator library, which no package registry serves: only what
// this program uses (the hand categories) and the evaluation that gives them, written from its calls.
using System;
using System.Collections.Generic;

namespace HoldemHand
{
    /// <summary>
    /// Best five-card hand out of the pocket and board cards together (five to seven cards).
    /// Cards are written as rank and suit, e.g. "As Kd" or "AsKd"; ranks 2-9, T, J, Q, K, A and
    /// suits c, d, h, s, in either case.
    /// </summary>
    public class Hand
    {
        public enum HandTypes
        {
            HighCard = 0,
            Pair = 1,
            TwoPair = 2,
            Trips = 3,
            Straight = 4,
            Flush = 5,
            FullHouse = 6,
            FourOfAKind = 7,
            StraightFlush = 8
        }

        private const string Ranks = "23456789TJQKA";
        private const string Suits = "cdhs";

        public Hand(string pocket, string board)
        {
            var cards = new List<int>(7);
            ParseCards(pocket, cards);
            ParseCards(board, cards);

            if (cards.Count < 5 || cards.Count > 7)
                throw new ArgumentException($"A hand has 5 to 7 cards, got {cards.Count}");

            HandValue = EvaluateBest(cards);
        }

        /// <summary>
        /// Greater is stronger: the category in bits 20 and up, then up to five ranks of four bits
        /// each, most significant first.
        /// </summary>
        public uint HandValue { get; }

        public HandTypes HandTypeValue => (HandTypes)(HandValue >> 20);

        /// <summary>
        /// Adds the cards of the text to the list; a card is 4 * rank + suit, rank 0 for a deuce up
        /// to 12 for an ace.
        /// </summary>
        private static void ParseCards(string text, List<int> cards)
        {
            int first = -1;
            foreach (char c in text ?? string.Empty)
            {
                if (char.IsWhiteSpace(c))
                    continue;
                if (first < 0)
                {
                    first = Ranks.IndexOf(char.ToUpperInvariant(c));
                    if (first < 0)
                        throw new ArgumentException($"Can't read cards from \"{text}\"");
                    continue;
                }
                int suit = Suits.IndexOf(char.ToLowerInvariant(c));
                if (suit < 0)
                    throw new ArgumentException($"Can't read cards from \"{text}\"");
                if (cards.Contains(first * 4 + suit))
                    throw new ArgumentException("The same card is given twice");
                cards.Add(first * 4 + suit);
                first = -1;
            }

            if (first >= 0)
                throw new ArgumentException($"Can't read cards from \"{text}\"");
        }

        /// <summary>
        /// The value of the best five cards, worked out from the rank and suit counts of all the
        /// cards at once (the same value as the best of every five-card choice).
        /// </summary>
        private static uint EvaluateBest(List<int> cards)
        {
            var rankCounts = new int[13];
            var suitMasks = new int[4];
            int rankMask = 0;
            foreach (int card in cards)
            {
                rankCounts[card / 4]++;
                suitMasks[card % 4] |= 1 << (card / 4);
                rankMask |= 1 << (card / 4);
            }

            foreach (int suitMask in suitMasks)
            {
                if (BitCount(suitMask) < 5)
                    continue;
                int straightFlushHigh = StraightHigh(suitMask);
                if (straightFlushHigh >= 0)
                    return Value(HandTypes.StraightFlush, straightFlushHigh);
                return Value(HandTypes.Flush, TopRanks(suitMask, 5));
            }

            int quads = -1, trips = -1, secondTrips = -1, pair = -1, secondPair = -1;
            for (int r = 12; r >= 0; r--)
            {
                if (rankCounts[r] == 4 && quads < 0) quads = r;
                else if (rankCounts[r] == 3) { if (trips < 0) trips = r; else if (secondTrips < 0) secondTrips = r; }
                else if (rankCounts[r] == 2) { if (pair < 0) pair = r; else if (secondPair < 0) secondPair = r; }
            }

            if (quads >= 0)
                return Value(HandTypes.FourOfAKind, quads, TopRanks(rankMask & ~(1 << quads), 1)[0]);
            if (trips >= 0 && (secondTrips >= 0 || pair >= 0))
                return Value(HandTypes.FullHouse, trips, Math.Max(secondTrips, pair));
            int straightHigh = StraightHigh(rankMask);
            if (straightHigh >= 0)
                return Value(HandTypes.Straight, straightHigh);
            if (trips >= 0)
            {
                int[] kickers = TopRanks(rankMask & ~(1 << trips), 2);
                return Value(HandTypes.Trips, trips, kickers[0], kickers[1]);
            }
            if (pair >= 0 && secondPair >= 0)
                return Value(HandTypes.TwoPair, pair, secondPair, TopRanks(rankMask & ~(1 << pair) & ~(1 << secondPair), 1)[0]);
            if (pair >= 0)
            {
                int[] kickers = TopRanks(rankMask & ~(1 << pair), 3);
                return Value(HandTypes.Pair, pair, kickers[0], kickers[1], kickers[2]);
            }
            return Value(HandTypes.HighCard, TopRanks(rankMask, 5));
        }

        private static uint Value(HandTypes type, params int[] ranks)
        {
            uint value = (uint)type << 20;
            for (int i = 0; i < ranks.Length; i++)
                value |= (uint)ranks[i] << (16 - 4 * i);
            return value;
        }

        private static int BitCount(int mask)
        {
            int count = 0;
            for (; mask != 0; mask &= mask - 1)
                count++;
            return count;
        }

        private static int[] TopRanks(int mask, int count)
        {
            var ranks = new int[count];
            int found = 0;
            for (int r = 12; r >= 0 && found < count; r--)
            {
                if ((mask & (1 << r)) != 0)
                    ranks[found++] = r;
            }
            return ranks;
        }

        /// <summary>
        /// The high rank of the best straight in the ranks, -1 if none; the wheel, A-2-3-4-5, is a
        /// straight to the five.
        /// </summary>
        private static int StraightHigh(int mask)
        {
            for (int high = 12; high >= 4; high--)
            {
                int run = 0x1F << (high - 4);
                if ((mask & run) == run)
                    return high;
            }
            const int wheel = (1 << 12) | 0xF;
            return (mask & wheel) == wheel ? 3 : -1;
        }
    }
}
