/*
 * Carries a moved HUD menu and the offset it moved by.
 */
using System.Windows;

namespace ZenreVex.Hud
{
    public class HudMenuMovedEventArgs
    {
        public HudMenuLogical HudMenuLogical;
        public Point Delta;
    }
}
