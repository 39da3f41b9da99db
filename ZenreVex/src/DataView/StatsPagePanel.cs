using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The view of a stat page: its items lie at the top left, each moved to its place by its
    /// margin (see StatPageItem.Bounds), over one another where they overlap.
    /// </summary>
    public class StatsPagePanel : Grid
    {
    }
}
