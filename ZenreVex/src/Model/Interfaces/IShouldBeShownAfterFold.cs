namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Marks cell content that stays in the HUD after its player folds.
    /// </summary>
    public interface IShouldBeShownAfterFold
    {
    }

    /// <summary>
    /// Marks cell content that carries no statistics, so it is shown even on tables where
    /// statistics are not allowed.
    /// </summary>
    public interface IShoudBeShownIfStatisticsProhibited
    {
    }
}
