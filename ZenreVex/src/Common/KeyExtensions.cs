/*
 * Tells whether a key is one of the four arrow keys.
 */
using System.Windows.Input;

namespace Common
{
    public static class KeyExtensions
    {
        public static bool IsArrow(this Key key)
        {
            return key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down;
        }
    }
}
