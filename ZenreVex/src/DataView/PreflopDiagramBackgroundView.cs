/*
 * A Grid that chooses a background brush for each cell of the 13x13 diagram from the cell's
 * position against the main diagonal. Its brushes are built lazily from ConfigPreflopDiagram
 * colours and then cached.
 */
using ZenreVex.Config;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView;

public class PreflopDiagramBackgroundView : Grid
{
    /// <summary>
    /// Created on first access and never rebuilt, so this instance does not pick up later
    /// configuration changes.
    /// </summary>
    private Brush suitBg;
    private Brush offSuitBg;
    private Brush pairBg;

    private Brush SuitBg
    {
        get
        {
            if (suitBg == null) suitBg = ConfigPreflopDiagram.I.SuitBackground.ToBrush();
            return suitBg;
        }
    }

    private Brush OffSuitBg
    {
        get
        {
            if (offSuitBg == null) offSuitBg = ConfigPreflopDiagram.I.OffsuitBackground.ToBrush();
            return offSuitBg;
        }
    }

    private Brush PairBg
    {
        get
        {
            if (pairBg == null) pairBg = ConfigPreflopDiagram.I.SuitBackground.ToBrush();
            return pairBg;
        }
    }
    /// <summary>
    /// Cells below the main diagonal (row &gt; col) get SuitBg, cells on it get PairBg, and the
    /// rest get OffSuitBg.
    /// </summary>
    private Brush GetBrush(int row, int col)
    {
        if (row > col) return SuitBg;
        if (row == col) return PairBg;
        return OffSuitBg;
    }
}
