/*
 * Turns four side flags into one-unit border widths; for example, true,false,true,false gives
 * 1,0,1,0.
 */
using System.Windows;

namespace Common
{
    public class ThicknessHelper
    {
        public static Thickness Create(bool left, bool top, bool right, bool bottom)
        {
            return new Thickness(left ? 1 : 0, top ? 1 :0, right ? 1 : 0, bottom ? 1 : 0);
        }
    }
}
