using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Tells the filter group a listed hand belongs to.
    /// </summary>
    public interface IHandGroupProvider
    {
        FilterGroup GetGroup(Hand hand);
    }
}
