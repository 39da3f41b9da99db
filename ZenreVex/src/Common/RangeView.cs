/*
 * Defines an empty WPF control type whose behaviour all comes from Control.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class RangeView : Control
    {

    }
}
