/*
 * Carries a moved showdown seat view and the offset it moved by.
 */
using ZenreVex.Hud.Controls;
using System.Windows;

namespace ZenreVex.Hud
{
    public class ShowdownSeatViewMovedEventArgs
    {
        public ShowdownHudSeatViewLogical ViewLogical;
        public Point Delta;

    }
}
