// Stand-in for the MaterialGglDesign library, which no registry serves: only the members this
// program uses.
using System.Windows;

namespace MaterialGglDesign
{
    /// <summary>
    /// A window whose frame is drawn with a drop shadow; the shadow takes ShadowMarginShift pixels
    /// on each side between the window's bounds and its visible frame.
    /// </summary>
    public class MaterialWindow : Window
    {
        public static double ShadowMarginShift { get; } = 7;
    }
}
