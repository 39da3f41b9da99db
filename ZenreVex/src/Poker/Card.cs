using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// One playing card, written as rank and suit, e.g. "Ah" or "Td": ranks 2-9, T, J, Q, K, A in
    /// upper case and suits c, d, h, s in lower case.
    /// </summary>
    public class Card
    {
        /// <exception cref="ArgumentException">The text is not one card.</exception>
        public Card(string abbreviation)
        {
            if (abbreviation == null || abbreviation.Length != 2)
                throw new ArgumentException($"Can't read card from \"{abbreviation}\"");

            Rank = abbreviation[0].ToCardRank();
            Suits? suit = abbreviation[1].ToCardSuitOrNull();
            if (Rank == 0 || suit == null)
                throw new ArgumentException($"Can't read card from \"{abbreviation}\"");

            Suit = suit.Value;
            Abbreviation = abbreviation;
        }

        /// <summary>
        /// 2 to 14, the ace being 14.
        /// </summary>
        public int Rank { get; }

        public Suits Suit { get; }

        public string Abbreviation { get; }

        public override string ToString()
        {
            return Abbreviation;
        }
    }
}
