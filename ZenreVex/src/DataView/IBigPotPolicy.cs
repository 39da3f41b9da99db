using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tells which report hands count as big won or big lost pots.
    /// </summary>
    public interface IBigPotPolicy
    {
        bool IsBigWin(ReportHandData reportHandData);

        bool IsBigLoss(ReportHandData reportHandData);
    }
}
