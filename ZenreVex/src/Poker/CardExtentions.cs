/*
 * Turns rank and suit letters into numeric ranks and Suits values, and parses strings of
 * back-to-back two-character cards into lists of Card. The string rank overload throws on unknown
 * input, while the char overload returns 0, so callers must pick the failure style they need.
 * GetCards fails loudly by wrapping any error in an ArgumentException. ReadCards and TryReadCards
 * instead report failure through null or false, using a StringReader that yields one Card per
 * ReadCard call.
 */
using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Poker
{
    public static class CardExtentions
    {
        /// <summary>
        /// Ranks run from 2 to 14, with the ace high at 14 and T, J, Q, K filling 10 to 13;
        /// matching is exact and case-sensitive, so "a" or "10" throws.
        /// </summary>
        public static int ToCardRank(this string rankAbbreviation)
        {
            switch (rankAbbreviation)
            {
                case "2":
                    return 2;
                case "3":
                    return 3;
                case "4":
                    return 4;
                case "5":
                    return 5;
                case "6":
                    return 6;
                case "7":
                    return 7;
                case "8":
                    return 8;
                case "9":
                    return 9;
                case "T":
                    return 10;
                case "J":
                    return 11;
                case "Q":
                    return 12;
                case "K":
                    return 13;
                case "A":
                    return 14;
            }


            throw new ArgumentException(String.Format("Can't convert \"{0}\" to cards rank", rankAbbreviation));
        }


        /// <summary>
        /// Unlike the string overload, this returns 0 for anything unrecognised, including
        /// lowercase letters, instead of throwing.
        /// </summary>
        public static int ToCardRank(this char abbreviationChar)
        {
            if (abbreviationChar == 'A')
            {
                return 14;
            }
            else if (abbreviationChar == 'K')
            {
                return 13;
            }
            else if (abbreviationChar == 'Q')
            {
                return 12;
            }
            else if (abbreviationChar == 'J')
            {
                return 11;
            }
            else if (abbreviationChar == 'T')
            {
                return 10;
            }
            else if (abbreviationChar >= '2' && abbreviationChar <= '9')
            {
                // Digit characters convert by their offset from '0', so '7' - '0' gives 7.
                return abbreviationChar - '0';
            }

            return 0;
        }

        /// <summary>
        /// Only the lowercase letters c, h, s and d are recognised; any other character gives null.
        /// </summary>
        public static Suits? ToCardSuitOrNull(this char suitChar)
        {
            if (suitChar == 'c')
            {
                return Suits.Clubs;
            }
            else if (suitChar == 'h')
            {
                return Suits.Hearts;
            }
            else if (suitChar == 's')
            {
                return Suits.Spades;
            }
            else if (suitChar == 'd')
            {
                return Suits.Diamonds;
            }

            return null;
        }

        /// <returns>Cards List</returns>
        /// <exception cref="ArgumentException"></exception>
        public static List<Card> GetCards(this string str)
        {
            // The string is read in two-character steps, such as "AsKd" giving "As" then "Kd"; an
            // odd trailing character makes Substring throw, and that error is wrapped like any
            // other.
            List<Card> cards = new List<Card>();

            try
            {
                for (var i = 0; i < str.Length; i += 2)
                {
                    cards.Add(new Card(str.Substring(i, 2)));
                }
            }
            catch (Exception ex)
            {
                throw new ArgumentException(String.Format("Can't read cards from \"{0}\"", str), ex);
            }

            return cards;
        }

        public static List<Card> ReadCards(this string str)
        {
            List<Card> cards;
            return TryReadCards(str, out cards) ? cards : null;
        }

        /// <summary>
        /// The loop runs Length / 2 times, so "AsKd" asks the reader for two cards. On the first
        /// null card it returns false, and cards keeps the cards read before the failure; ReadCards
        /// turns that false into null.
        /// </summary>
        public static bool TryReadCards(this string str, out List<Card> cards)
        {
            StringReader stringReader = new StringReader(str);
            cards = new List<Card>();
            for (int i = 0; i < str.Length / 2; i++)
            {
                Card card = stringReader.ReadCard();
                if (card == null)
                {
                    return false;
                }

                cards.Add(card);
            }

            return true;
        }
    }
}
