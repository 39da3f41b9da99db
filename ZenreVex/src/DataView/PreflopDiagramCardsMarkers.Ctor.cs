using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView;

public partial class PreflopDiagramCardsMarkers
{
    /// <summary>
    /// The rank letters take the diagram's own text colour where it has one.
    /// </summary>
    public PreflopDiagramCardsMarkers(FrameworkElement diagramControl) : base(diagramControl)
    {
        IsHitTestVisible = false;
        color = (diagramControl as System.Windows.Controls.Control)?.Foreground ?? Brushes.Gray;
    }
}
