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

        private static uint EvaluateBest(List<int> cards)
        {
            uint best = 0;
            int n = cards.Count;
            var five = new int[5];
            for (int a = 0; a < n - 4; a++)
            for (int b = a + 1; b < n - 3; b++)
            for (int c = b + 1; c < n - 2; c++)
            for (int d = c + 1; d < n - 1; d++)
            for (int e = d + 1; e < n; e++)
            {
                five[0] = cards[a];
                five[1] = cards[b];
                five[2] = cards[c];
                five[3] = cards[d];
                five[4] = cards[e];
                best = Math.Max(best, EvaluateFive(five));
            }

            return best;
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
