// Stand-in for the HoldemHand hand-evaluator library, which no package registry serves: only what
// this program uses (the hand categories) and the evaluation that gives them, written from its calls.
using System;
using System.Collections.Generic;
using System.Linq;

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
            List<int> cards = ParseCards(pocket);
            cards.AddRange(ParseCards(board));

            if (cards.Count < 5 || cards.Count > 7)
                throw new ArgumentException($"A hand has 5 to 7 cards, got {cards.Count}");
            if (cards.Distinct().Count() != cards.Count)
                throw new ArgumentException("The same card is given twice");

            HandValue = EvaluateBest(cards);
        }

        /// <summary>
        /// Greater is stronger: the category in bits 20 and up, then up to five ranks of four bits
        /// each, most significant first.
        /// </summary>
        public uint HandValue { get; }

        public HandTypes HandTypeValue => (HandTypes)(HandValue >> 20);

        /// <summary>
        /// A card is 4 * rank + suit, rank 0 for a deuce up to 12 for an ace.
        /// </summary>
        private static List<int> ParseCards(string text)
        {
            var cards = new List<int>();
            if (string.IsNullOrEmpty(text))
                return cards;

            string compact = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (compact.Length % 2 != 0)
                throw new ArgumentException($"Can't read cards from \"{text}\"");

            for (int i = 0; i < compact.Length; i += 2)
            {
                int rank = Ranks.IndexOf(char.ToUpperInvariant(compact[i]));
                int suit = Suits.IndexOf(char.ToLowerInvariant(compact[i + 1]));
                if (rank < 0 || suit < 0)
                    throw new ArgumentException($"Can't read card \"{compact.Substring(i, 2)}\"");
                cards.Add(rank * 4 + suit);
            }

            return cards;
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
                return Value(HandTypes.Trips, new[] { trips }.Concat(TopRanks(rankMask & ~(1 << trips), 2)).ToArray());
            if (pair >= 0 && secondPair >= 0)
                return Value(HandTypes.TwoPair, pair, secondPair, TopRanks(rankMask & ~(1 << pair) & ~(1 << secondPair), 1)[0]);
            if (pair >= 0)
                return Value(HandTypes.Pair, new[] { pair }.Concat(TopRanks(rankMask & ~(1 << pair), 3)).ToArray());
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

        private static uint EvaluateFive(int[] five)
        {
            bool isFlush = five.All(x => x % 4 == five[0] % 4);

            // Ranks grouped by how often they appear, bigger groups first, then higher ranks, so
            // the group order is also the order of the kickers.
            List<int> ranks = five.Select(x => x / 4)
                .GroupBy(x => x)
                .OrderByDescending(g => g.Count())
                .ThenByDescending(g => g.Key)
                .Select(g => g.Key)
                .ToList();
            List<int> counts = five.Select(x => x / 4)
                .GroupBy(x => x)
                .Select(g => g.Count())
                .OrderByDescending(x => x)
                .ToList();

            int straightHigh = -1;
            if (ranks.Count == 5)
            {
                if (ranks[0] - ranks[4] == 4)
                    straightHigh = ranks[0];
                // The wheel, A-2-3-4-5, is a straight to the five.
                else if (ranks[0] == 12 && ranks[1] == 3)
                    straightHigh = 3;
            }

            HandTypes type;
            if (straightHigh >= 0 && isFlush)
                type = HandTypes.StraightFlush;
            else if (counts[0] == 4)
                type = HandTypes.FourOfAKind;
            else if (counts[0] == 3 && counts[1] == 2)
                type = HandTypes.FullHouse;
            else if (isFlush)
                type = HandTypes.Flush;
            else if (straightHigh >= 0)
                type = HandTypes.Straight;
            else if (counts[0] == 3)
                type = HandTypes.Trips;
            else if (counts[0] == 2 && counts[1] == 2)
                type = HandTypes.TwoPair;
            else if (counts[0] == 2)
                type = HandTypes.Pair;
            else
                type = HandTypes.HighCard;

            if (straightHigh >= 0)
                ranks = new List<int> { straightHigh };

            uint value = (uint)type << 20;
            for (int i = 0; i < ranks.Count; i++)
                value |= (uint)ranks[i] << (16 - 4 * i);

            return value;
        }
    }
}
