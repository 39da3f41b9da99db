/*
 * A Grid subclass with no members of its own, used only as a distinct type.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView;

public class PreflopDiagramForegroundView : Grid
{
}
