/*
 * Turns a bound Hand into a HandView. The view's props are built from the hand using the
 * configured hero name and the date-display flag.
 */
using System;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandToHandViewConverter : MarkupConverter
    {
        public bool DisplayDatePlayed { get; set; }
        public string Heroname { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value passes through the cast, and the converter then returns null instead of
            // a view.
            var hand = (Hand)value;

            if (hand != null)
            {
                var handViewProps = HandViewProps.Create(hand)
                                                 .Player(Heroname ?? hand.Heroname)
                                                 .DisplayDatePlayed(DisplayDatePlayed)
                                                 .Build();
                return new HandView(handViewProps);
            }
            return null;
        }
    }
}
