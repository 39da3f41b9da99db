using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's hole cards, two for hold'em and four for Omaha, kept in the order given.
    /// </summary>
    public class PocketCards
    {
        private readonly List<Card> cards;

        /// <param name="cards">Cards written one after another, e.g. "AhJs".</param>
        /// <exception cref="ArgumentException">The text is not two or more cards.</exception>
        public PocketCards(string cards)
        {
            this.cards = cards.GetCards();
            if (this.cards.Count < 2)
                throw new ArgumentException($"Can't read pocket cards from \"{cards}\"");
        }

        /// <summary>
        /// The cards written one after another, e.g. "AhJs".
        /// </summary>
        public string AbbreviationAhJs => string.Concat(cards.Select(x => x.Abbreviation));

        /// <summary>
        /// Cell of the 13x13 preflop grid, numbered row by row from 0 to 168 with the ace first:
        /// pairs on the diagonal, suited hands above it (row of the higher card), offsuit hands
        /// below it (column of the higher card). E.g. AKs is 1, AKo is 13, AA is 0.
        /// </summary>
        public int GetPreflopCellNmb()
        {
            if (cards.Count != 2)
                throw new InvalidOperationException("Only two pocket cards have a preflop cell, got " + AbbreviationAhJs);

            int high = 14 - Math.Max(cards[0].Rank, cards[1].Rank);
            int low = 14 - Math.Min(cards[0].Rank, cards[1].Rank);

            if (high == low || cards[0].Suit == cards[1].Suit)
                return high * 13 + low;

            return low * 13 + high;
        }
    }
}
