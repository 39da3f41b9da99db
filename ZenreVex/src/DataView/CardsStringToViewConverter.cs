/*
 * Renders a string of two-character card codes as a horizontal StackPanel of 20-wide card views,
 * where spaces widen the gap before the next card.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class CardsStringToViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(((string)value).Trim());
        }

        public static StackPanel Convert(string cardsString)
        {
            cardsString = cardsString.Trim();

            StackPanel res = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };

            int shift = 0;

            for (int i = 0; i < cardsString.Length; i++)
            {
                char cardVal = cardsString[i];
                if (cardVal == ' ')
                {
                    // Spaces accumulate: the next card's left margin gets 8 per space, and shift
                    // resets once that card is placed.
                    shift += 8;
                    continue;
                }

                // Consumes the code's second character here so the loop increment lands on the
                // next card; for "Ah Kd" the cards get left margins 0 and 10 (8 from the space
                // plus 2 once i passes 2).
                i++;
                CardView card = new CardView(new Card(cardVal.ToString() + cardsString[i]))
                {
                    CardWidth = 20d
                }.WithMargin(shift + (i > 2 ? 2 : 0), 0d, 0d, 0d);

                res.Children.Add(card);
                shift = 0;
            }

            return res;
        }
    }
}
