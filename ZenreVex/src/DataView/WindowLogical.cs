/*
 * Describes a window as a logical element with horizontal bounds and a transparency flag, whose
 * root view is a new WPF Window.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.DataView
{
    public class WindowLogical : FrameworkElementLogical
    {
        public double Left;
        public double Right;

        public bool IsTranparent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            return new Window();
        }
    }
}
