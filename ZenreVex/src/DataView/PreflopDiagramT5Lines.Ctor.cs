/*
 * Ties to the given diagram control and is skipped by hit testing.
 */
using System.Windows;

namespace ZenreVex.DataView;

public partial class PreflopDiagramT5Lines
{
    public PreflopDiagramT5Lines(FrameworkElement diagramControl) : base(diagramControl)
    {
        IsHitTestVisible = false;
    }
}
