// Stand-in for the MaterialGglDesign library, which no registry serves: only the members this
// program uses.
using System.Windows.Controls;

namespace MaterialGglDesign
{
    /// <summary>
    /// A tab control of the library's look.
    /// </summary>
    public class MaterialTabControl : TabControl
    {
        /// <summary>
        /// Whether switching tabs animates the content; this stand-in never animates.
        /// </summary>
        public bool IsContentSwitchAnimated { get; set; } = true;
    }
}
