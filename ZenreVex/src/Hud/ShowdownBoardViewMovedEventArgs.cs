/*
 * Carries a moved showdown board view and the offset it moved by.
 */
using ZenreVex.Hud.Controls;
using System.Windows;

namespace ZenreVex.Hud
{
    public class ShowdownBoardViewMovedEventArgs
    {
        public ShowdownHudBoardViewLogical ViewLogical;
        public Point Delta;

    }
}
