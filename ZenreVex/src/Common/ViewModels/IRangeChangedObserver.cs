namespace ZenreVex.Common
{
    /// <summary>
    /// Told by a RangeViewModel each time its range is edited.
    /// </summary>
    public interface IRangeChangedObserver
    {
        void OnRangeChanged(Range range);
    }
}
