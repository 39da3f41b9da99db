using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex
{
    /// <summary>
    /// The community cards of a hand, three to five in the order dealt (or none), and the textures
    /// of the board on each street that board filters test.
    /// "Distinct" card lists below keep one card of each rank, highest rank first, so the second
    /// card is the highest rank below the first one and is null when there is no such rank.
    /// Straight tests count the ace both high and low; gaps do not.
    /// </summary>
    public class Board
    {
        private readonly List<Card> cards;

        /// <param name="boardStr">Cards written one after another, e.g. "AhKd2c", or empty.</param>
        /// <exception cref="ArgumentException">The text is not 0, 3, 4 or 5 cards.</exception>
        public Board(string boardStr)
        {
            cards = string.IsNullOrEmpty(boardStr) ? new List<Card>() : boardStr.GetCards();
            if (cards.Count == 1 || cards.Count == 2 || cards.Count > 5)
                throw new ArgumentException($"A board has 0, 3, 4 or 5 cards: \"{boardStr}\"");
        }

        public string BoardStr => string.Concat(cards.Select(x => x.Abbreviation));

        /// <summary>
        /// True when the board has no cards of that street yet; always true for preflop.
        /// </summary>
        public bool IsEmptyOnStreet(Streets street)
        {
            return street == Streets.Preflop || cards.Count < (int)street;
        }

        /// <summary>
        /// The board as it was on the street, e.g. the three flop cards for Flop.
        /// </summary>
        public string GetStreetBoardString(Streets street)
        {
            if (IsEmptyOnStreet(street))
                throw new InvalidOperationException($"Board \"{BoardStr}\" has no cards on {street}");

            return string.Concat(cards.Take((int)street).Select(x => x.Abbreviation));
        }

        #region Flop

        private List<Card> FlopCards => StreetCards(Streets.Flop);

        public Card FlopHighCard => Distinct(FlopCards)[0];

        public Card FlopSecondCard => Distinct(FlopCards).ElementAtOrDefault(1);

        public Card FlopThirdCard => Distinct(FlopCards).ElementAtOrDefault(2);

        public bool IsFlopXXX => HasRankPattern(FlopCards, 3);

        /// <summary>
        /// Exactly one pair on the flop; gives the rank of the pair and of the third card, both 0
        /// when false.
        /// </summary>
        public bool IsFlopPaired(out int pairRank, out int thirdCardRank)
        {
            if (HasRankPattern(FlopCards, 2, 1))
            {
                List<IGrouping<int, Card>> groups = RankGroups(FlopCards);
                pairRank = groups[0].Key;
                thirdCardRank = groups[1].Key;
                return true;
            }

            pairRank = 0;
            thirdCardRank = 0;
            return false;
        }

        public bool IsFlop3f => MaxOfOneSuit(FlopCards) == 3;

        public bool IsFlop2f => MaxOfOneSuit(FlopCards) == 2;

        /// <summary>
        /// Rank difference between the highest and the middle flop card; 0 when they pair.
        /// </summary>
        public int GapFlop1 => RanksDescending(FlopCards)[0] - RanksDescending(FlopCards)[1];

        /// <summary>
        /// Rank difference between the middle and the lowest flop card; 0 when they pair.
        /// </summary>
        public int GapFlop2 => RanksDescending(FlopCards)[1] - RanksDescending(FlopCards)[2];

        #endregion

        #region Turn

        public Card TurnCard => cards[3];

        public List<Card> TurnBoardCards => StreetCards(Streets.Turn);

        public Card TurnHighCard => Distinct(TurnBoardCards)[0];

        public Card TurnSecondCard => Distinct(TurnBoardCards).ElementAtOrDefault(1);

        public bool IsTurnXXYZ => HasRankPattern(TurnBoardCards, 2, 1, 1);

        public bool IsTurnXXYY => HasRankPattern(TurnBoardCards, 2, 2);

        public bool IsTurnXXXY => HasRankPattern(TurnBoardCards, 3, 1);

        public bool IsTurnXXXX => HasRankPattern(TurnBoardCards, 4);

        /// <summary>
        /// The turn card ranks above every flop card.
        /// </summary>
        public bool IsTurnOverCard => TurnCard.Rank > FlopCards.Max(x => x.Rank);

        public bool IsTurn2f => MaxOfOneSuit(TurnBoardCards) == 2;

        public bool IsTurnBoard3f => MaxOfOneSuit(TurnBoardCards) == 3;

        public bool IsTurnBoard4f => MaxOfOneSuit(TurnBoardCards) == 4;

        public bool IsTurnBoardRainbow => TurnBoardCards.Select(x => x.Suit).Distinct().Count() == 4;

        /// <summary>
        /// All four turn cards are consecutive ranks, e.g. 9-8-7-6 or A-2-3-4.
        /// </summary>
        public bool IsTurnBoard4s => HasRun(TurnBoardCards, 4);

        /// <summary>
        /// All four turn cards are of different ranks within five consecutive ranks with the one
        /// inside missing, e.g. 9-8-6-5.
        /// </summary>
        public bool IsTurnBoardInARowWith1Gap => HasRunWith1Gap(TurnBoardCards);

        /// <summary>
        /// Smallest rank difference between two turn board cards of different ranks; 0 when all
        /// four have one rank.
        /// </summary>
        public int MinNonZeroGapTurn
        {
            get
            {
                List<int> ranks = Distinct(TurnBoardCards).Select(x => x.Rank).ToList();
                return ranks.Count < 2 ? 0 : ranks.Zip(ranks.Skip(1), (a, b) => a - b).Min();
            }
        }

        #endregion

        #region River

        public Card RiverCard => cards[4];

        private List<Card> RiverBoardCards => StreetCards(Streets.River);

        public Card RiverHighCard => Distinct(RiverBoardCards)[0];

        /// <summary>
        /// Never null: five cards always have at least two ranks.
        /// </summary>
        public Card RiverSecondCard => Distinct(RiverBoardCards)[1];

        public bool IsRiverXXYYZ => HasRankPattern(RiverBoardCards, 2, 2, 1);

        public bool IsRiverXXXYZ => HasRankPattern(RiverBoardCards, 3, 1, 1);

        public bool IsRiverXXXYY => HasRankPattern(RiverBoardCards, 3, 2);

        public bool IsRiverXXXXY => HasRankPattern(RiverBoardCards, 4, 1);

        /// <summary>
        /// The river card ranks above every card before it.
        /// </summary>
        public bool IsRiverOvercard => RiverCard.Rank > TurnBoardCards.Max(x => x.Rank);

        public bool IsRiverBoard3f => MaxOfOneSuit(RiverBoardCards) == 3;

        public bool IsRiverBoard4f => MaxOfOneSuit(RiverBoardCards) == 4;

        public bool IsRiverBoard5f => MaxOfOneSuit(RiverBoardCards) == 5;

        /// <summary>
        /// The five cards make a straight.
        /// </summary>
        public bool IsRiver5s => HasRun(RiverBoardCards, 5);

        /// <summary>
        /// Four of the cards are consecutive ranks (also when all five are).
        /// </summary>
        public bool IsRiverBoard4s => HasRun(RiverBoardCards, 4);

        /// <summary>
        /// Four cards of different ranks lie within five consecutive ranks with the one inside
        /// missing, e.g. 9-8-6-5 with any fifth card.
        /// </summary>
        public bool IsRiverBoardInARowWith1Gap => HasRunWith1Gap(RiverBoardCards);

        #endregion

        #region Helpers

        /// <summary>
        /// The cards dealt up to the street; throws when the board has not reached it.
        /// </summary>
        private List<Card> StreetCards(Streets street)
        {
            if (IsEmptyOnStreet(street))
                throw new InvalidOperationException($"Board \"{BoardStr}\" has no cards on {street}");

            return cards.Take((int)street).ToList();
        }

        private static List<Card> Distinct(List<Card> cards)
        {
            return RankGroups(cards).OrderByDescending(x => x.Key).Select(x => x.First()).ToList();
        }

        private static List<int> RanksDescending(List<Card> cards)
        {
            return cards.Select(x => x.Rank).OrderByDescending(x => x).ToList();
        }

        /// <summary>
        /// Cards grouped by rank, bigger groups first and, among groups of one size, higher ranks
        /// first.
        /// </summary>
        private static List<IGrouping<int, Card>> RankGroups(List<Card> cards)
        {
            return cards.GroupBy(x => x.Rank).OrderByDescending(x => x.Count()).ThenByDescending(x => x.Key).ToList();
        }

        /// <summary>
        /// Sizes of the rank groups, biggest first, are exactly the given ones, e.g. 2, 1, 1 for
        /// one pair on four cards.
        /// </summary>
        private static bool HasRankPattern(List<Card> cards, params int[] groupSizes)
        {
            return RankGroups(cards).Select(x => x.Count()).SequenceEqual(groupSizes);
        }

        private static int MaxOfOneSuit(List<Card> cards)
        {
            return cards.GroupBy(x => x.Suit).Max(x => x.Count());
        }

        /// <summary>
        /// Ranks present, with an ace also present as 1.
        /// </summary>
        private static HashSet<int> StraightRanks(List<Card> cards)
        {
            var ranks = new HashSet<int>(cards.Select(x => x.Rank));
            if (ranks.Contains(14))
                ranks.Add(1);
            return ranks;
        }

        private static bool HasRun(List<Card> cards, int length)
        {
            HashSet<int> ranks = StraightRanks(cards);
            for (int low = 1; low + length - 1 <= 14; low++)
            {
                if (Enumerable.Range(low, length).All(ranks.Contains))
                    return true;
            }

            return false;
        }

        private static bool HasRunWith1Gap(List<Card> cards)
        {
            HashSet<int> ranks = StraightRanks(cards);
            for (int low = 1; low + 4 <= 14; low++)
            {
                if (ranks.Contains(low) && ranks.Contains(low + 4) && Enumerable.Range(low + 1, 3).Count(ranks.Contains) == 2)
                    return true;
            }

            return false;
        }

        #endregion
    }
}
