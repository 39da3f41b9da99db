/*
 * Builds one line of a hand list from HandViewProps. The date, the cards of the player in focus,
 * the board, the result in big blinds and the group abbreviation are added left to right to a
 * horizontal StackPanel, each only when its data is there. The hand number, with the player's name
 * and position, goes into the tooltip.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One hand of a hand list, in a line: when it was played (if asked), the cards of the player in
    /// focus, the board, what he won in big blinds and the filter group the hand hit.
    /// </summary>
    public class HandView : Border
    {
        private static readonly Brush WonBrush = "#FF7CD67C".ToBrush();
        private static readonly Brush LostBrush = "#FFF07070".ToBrush();
        private static readonly Brush DimBrush = "#FFA0A0A0".ToBrush();

        public HandViewProps Props { get; }

        public Hand Hand => Props.Hand;

        public HandView(HandViewProps props)
        {
            Props = props;
            Padding = new Thickness(2);
            Background = Brushes.Transparent;
            Cursor = System.Windows.Input.Cursors.Hand;

            var line = new StackPanel { Orientation = Orientation.Horizontal };
            Hand hand = props.Hand;
            if (props.DisplayDatePlayed)
                line.Children.Add(Text(hand.DatePlayed.ToString("g", CultureInfo.CurrentCulture), DimBrush).WithMargin(0, 0, 8, 0));

            // The player in focus is matched by exact nickname. A null or unknown name leaves
            // player null, which drops the cards, the result and the name in the tooltip.
            PlayerInHand player = hand.Players?.FirstOrDefault(x => x.Nickname == props.PlayerInFocus);
            if (player != null && player.IsCardsKnown)
                line.Children.Add(CardsStringToViewConverter.Convert(player.PocketCards.AbbreviationAhJs));

            string board = hand.Board;
            if (!string.IsNullOrEmpty(board))
                line.Children.Add(CardsStringToViewConverter.Convert(board).WithMargin(8, 0, 0, 0));

            // The BBAmount test keeps the division from running on a zero big blind.
            if (player != null && hand.BBAmount > 0)
            {
                double wonBb = player.AmountWonInHand / hand.BBAmount;
                // The format has positive, negative and zero sections. For example, won -1 with
                // BBAmount 0.5 gives -2, shown as "-2 BB" in the lost brush; a zero result prints
                // "0 BB" with no sign, in the won brush, since the test is >= 0.
                line.Children.Add(Text(wonBb.ToString("+0.#;-0.#;0", CultureInfo.InvariantCulture) + " BB", wonBb >= 0 ? WonBrush : LostBrush)
                    .WithMargin(8, 0, 0, 0));
            }

            if (props.Group != null)
                line.Children.Add(Text(props.Group.Abbreviation, DimBrush).WithMargin(8, 0, 0, 0));

            // Without a player in focus the tooltip is only the hand number.
            ToolTip = $"#{hand.GameNumber}" + (player != null ? $" {player.Nickname}, {player.Position}" : "");
            Child = line;
        }

        private static TextBlock Text(string text, Brush foreground)
        {
            return new TextBlock { Text = text, Foreground = foreground, VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
