/*
 * Shows one card as a white bordered box with a bold text of rank and suit sign. The text and its
 * colour are fixed when the card is built, from the card's abbreviation and suit. Setting
 * CardWidth also sets the height and the font size, so the card keeps its shape only when it is
 * sized through CardWidth, not through Width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A small playing card: its rank letter and suit sign on white, coloured by suit (four-colour
    /// deck), sized by CardWidth with the usual card proportions.
    /// </summary>
    public class CardView : Border
    {
        /// <summary>
        /// Height over width, e.g. a CardWidth of 20 gives a height of 28.
        /// </summary>
        private const double HeightToWidth = 1.4;

        private static readonly Brush Spades = Brushes.Black;
        private static readonly Brush Hearts = Brushes.Red;
        private static readonly Brush Diamonds = Brushes.Blue;
        private static readonly Brush Clubs = Brushes.Green;

        private readonly TextBlock text;

        public Card Card { get; }

        public double CardWidth
        {
            get => Width;
            set
            {
                Width = value;
                Height = value * HeightToWidth;
                // The font is 0.55 of the width, e.g. width 20 gives font size 11.
                text.FontSize = value * 0.55;
            }
        }

        public CardView(Card card)
        {
            Card = card;
            Background = Brushes.White;
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            CornerRadius = new CornerRadius(2);
            // The first character of the abbreviation, upper-cased, followed by the suit sign;
            // until CardWidth is set, the box has no set size and the text keeps the default font
            // size.
            text = new TextBlock
            {
                Text = card.Abbreviation.Substring(0, 1).ToUpperInvariant() + SuitSign(card.Suit),
                Foreground = SuitBrush(card.Suit),
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            Child = text;
        }

        private static string SuitSign(Suits suit)
        {
            switch (suit)
            {
                case Suits.Spades: return "♠";
                case Suits.Hearts: return "♥";
                case Suits.Diamonds: return "♦";
                // Every suit other than the three above shows the club sign; SuitBrush falls back
                // to green the same way.
                default: return "♣";
            }
        }

        private static Brush SuitBrush(Suits suit)
        {
            switch (suit)
            {
                case Suits.Spades: return Spades;
                case Suits.Hearts: return Hearts;
                case Suits.Diamonds: return Diamonds;
                default: return Clubs;
            }
        }
    }
}
